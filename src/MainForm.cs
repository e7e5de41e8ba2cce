/*
 * Builds the main window in code: two rulers and the page picture box inside a scrolling panel,
 * with a transparent layout picture box as a child of the page. All four are stored in
 * GlobalData.MouseUI so that other classes can draw on them. When the form loads, form_load fills
 * in the shared language, page and print settings and starts an empty layout. A layout file named
 * in EditInfo.arg is then loaded, and ViewData.PlotData draws the result.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// The window that ViewData draws on: the page (back_picture, white with frame and grid), the
    /// layout layer over it (layout_picture) and the two rulers.
    /// </summary>
    public class MainForm : Form
    {
        private const int RULE_SIZE = 24;       // 定規の幅
        private const int RULE_LENGTH = 2000;   // 定規の長さ（用紙の最大）

        private Panel page_panel;

        public MainForm()
        {
            Text = "Label Layout";
            ClientSize = new Size(900, 700);

            GlobalData.MouseUI.rule_x_picture = new PictureBox();
            GlobalData.MouseUI.rule_x_picture.Location = new Point(RULE_SIZE, 0);
            GlobalData.MouseUI.rule_x_picture.Size = new Size(RULE_LENGTH, RULE_SIZE);
            // The picture box displays this bitmap, and rule_x is made from the bitmap, so drawing
            // through rule_x changes what this ruler shows.
            GlobalData.MouseUI.rule_x_picture.Image = new Bitmap(RULE_LENGTH, RULE_SIZE);
            GlobalData.MouseUI.rule_x = Graphics.FromImage(GlobalData.MouseUI.rule_x_picture.Image);

            GlobalData.MouseUI.rule_y_picture = new PictureBox();
            GlobalData.MouseUI.rule_y_picture.Location = new Point(0, RULE_SIZE);
            GlobalData.MouseUI.rule_y_picture.Size = new Size(RULE_SIZE, RULE_LENGTH);
            GlobalData.MouseUI.rule_y_picture.Image = new Bitmap(RULE_SIZE, RULE_LENGTH);
            GlobalData.MouseUI.rule_y = Graphics.FromImage(GlobalData.MouseUI.rule_y_picture.Image);

            GlobalData.MouseUI.back_picture = new PictureBox();
            // The page starts at (RULE_SIZE, RULE_SIZE), to the right of the vertical ruler and
            // below the horizontal one.
            GlobalData.MouseUI.back_picture.Location = new Point(RULE_SIZE, RULE_SIZE);

            // 透過レイヤーは用紙の子コントロール
            GlobalData.MouseUI.layout_picture = new PictureBox();
            GlobalData.MouseUI.layout_picture.Location = new Point(0, 0);
            // A transparent child control shows its parent's drawing behind it, which is why the
            // layout layer is added to back_picture and not to the panel.
            GlobalData.MouseUI.layout_picture.BackColor = Color.Transparent;
            GlobalData.MouseUI.back_picture.Controls.Add(GlobalData.MouseUI.layout_picture);

            page_panel = new Panel();
            page_panel.Dock = DockStyle.Fill;
            page_panel.AutoScroll = true;
            page_panel.Controls.Add(GlobalData.MouseUI.rule_x_picture);
            page_panel.Controls.Add(GlobalData.MouseUI.rule_y_picture);
            page_panel.Controls.Add(GlobalData.MouseUI.back_picture);
            Controls.Add(page_panel);

            // Load fires after the constructor has finished, so form_load finds every picture box
            // already stored in MouseUI.
            Load += new EventHandler(MainForm_Load);
        }

        /// <summary>
        /// Sets up the state every LibApi call uses: the language, a default page, the print
        /// options and an empty layout.
        /// </summary>
        public void form_load()
        {
            if (GlobalData.Debug_Language == "ENGLISH")
            {
                GlobalData.SelectLang = "en-US";
            }
            else if (GlobalData.Debug_Language == "JAPANESE")
            {
                GlobalData.SelectLang = "ja-JP";
            }
            else
            {
                GlobalData.SelectLang = CultureInfo.CurrentUICulture.Name;
            }

            // 初期用紙（SK1-31、80mm 幅）
            GlobalData.HeaderInfo.Printer = LibApi.PRINTER_SK1_31;
            // Every HeaderInfo field is set before EditData2.HeaderSet runs. ViewData.ScreenSet
            // later gets the same 576 by 400 size.
            GlobalData.HeaderInfo.PageWidth = 576;
            GlobalData.HeaderInfo.PageHeight = 400;
            GlobalData.HeaderInfo.MarginTop = 0;
            GlobalData.HeaderInfo.MarginBottom = 0;
            GlobalData.HeaderInfo.MarginLeft = 0;
            GlobalData.HeaderInfo.MarginRight = 0;
            GlobalData.HeaderInfo.Zoom = 100;
            EditData2.HeaderSet();

            // 印刷設定（イメージ印刷、圧縮あり）
            GlobalData.EditInfo.image_print = (byte)Define.CheckBoxState.Checked;
            GlobalData.EditInfo.compress_print = (byte)Define.CheckBoxState.Checked;
            GlobalData.EditInfo.auto_save = (byte)Define.CheckBoxState.Unchecked;

            // The calls run in this order: HeaderSet, then NewEdit, then ScreenSet with the page
            // width and height.
            EditData2.NewEdit();
            ViewData.ScreenSet((int)GlobalData.HeaderInfo.PageWidth, (int)GlobalData.HeaderInfo.PageHeight);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            form_load();
            // 起動パラメータのレイアウトファイル
            if (GlobalData.EditInfo.arg != null)
            {
                FileData fd = new FileData();
                if (fd.FileLoad(GlobalData.EditInfo.arg) != -1)
                {
                    GlobalData.EditInfo.file_name = GlobalData.EditInfo.arg;
                }
            }
            // Runs whether or not a file was given or loaded, so when loading fails the empty
            // layout set up by form_load is drawn.
            ViewData.PlotData(0);
        }
    }
}
