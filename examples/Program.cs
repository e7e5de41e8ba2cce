/*
 * Builds one label with the SDK: it creates a new layout, adds a text and a JAN13 barcode, saves
 * the layout as XML, renders a PNG preview and prints one copy. The calls are joined with &&, so
 * the first call that returns false skips every later step.
 */
using System;
using System.Drawing;
using LayoutDesigner2_SDK;

// A caller of the SDK: one label with a text and a JAN13 barcode, saved, previewed and printed.
class Example
{
    static int Main(string[] args)
    {
        // The first argument names the printer; without one, the built-in default name is used.
        string printer = args.Length > 0 ? args[0] : "SK1-311";
        LibApi api = new LibApi();
        string text = "";
        string barcode = "";

        // The chain runs in dependency order: the SDK is initialised before the layout exists, and
        // the objects exist before the layout is saved, previewed or printed.
        bool ok = api.InitSdk()
            && api.NewSopFile(LibApi.PRINTER_SK1_31, 576, 240, 0, 0)
            && api.SetTextData(ref text, new Rectangle(16, 16, 300, 40), "Hello label", LibApi.TEXT_SOURCE_TEXT,
                               "DejaVu Sans", 20, LibApi.TEXT_BOLD_DISABLE, LibApi.TEXT_ITALIC_DISABLE,
                               LibApi.TEXT_UNDERLINE_DISABLE, LibApi.TEXT_STRIKEOUT_DISABLE, LibApi.CHARACTER_SET_EURO,
                               LibApi.TEXT_ALIGN_LEFT, LibApi.TEXT_AUTO_SIZE_ENABLE, LibApi.OBJECT_ANGLE0)
            && api.SetBarcode1dData(ref barcode, new Rectangle(16, 80, 0, 80), "4901234567894", LibApi.BARCODE_SOURCE_TEXT,
                                    LibApi.BARCODE1D_TYPE_JAN13, LibApi.HRI_LOCATE_BOTTOM, LibApi.BAR_WIDTH2, LibApi.OBJECT_ANGLE0)
            && api.SaveSopFile("label.xml")
            && api.PreviewSopFile("label.png")
            && api.PrintSopFile(printer, 1);

        Console.WriteLine(ok ? "label.xml, label.png written and printed to " + printer
                             : "failed with error code " + api.ResultErrorCode);
        // Exit code 0 only when every step of the chain returned true, otherwise 1.
        return ok ? 0 : 1;
    }
}
