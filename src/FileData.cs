/*
 * Saves and loads the layout and the standalone macro slots as XML through XmlSerializer, each
 * wrapped in a small container class. FileSave writes GlobalData.SopHeader and the objects after
 * the page entry. FileLoad resets the editor with EditData2.NewEdit and then appends the loaded
 * objects, so the page entry is back at index 0. Read and Write throw on failure, and each method
 * that calls them catches the exception and returns false or -1.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// レイアウトファイル、スタンドアロンマクロファイルの読み書き
    /// Both files are XML written by XmlSerializer with every field of the stored data.
    /// </summary>
    public class FileData
    {
        /// <summary>
        /// レイアウトファイルの内容
        /// </summary>
        public class SOP_FILE
        {
            /// <summary>
            /// The header as confirmed by HeaderSet.
            /// </summary>
            public StructData.SOP_HEADER Header;
            /// <summary>
            /// Objects only; the page entry at index 0 of ObjectAllList is not stored.
            /// </summary>
            public StructData.StorageObjectItem[] Objects;
        }

        /// <summary>
        /// スタンドアロンマクロファイルの内容（3スロット）
        /// </summary>
        public class STANDALONE_FILE
        {
            /// <summary>
            /// One array of destinations per slot.
            /// </summary>
            public StructData._StdDocMacroDestList[][] Slots;
            /// <summary>
            /// Slot titles, in slot order.
            /// </summary>
            public string[] Titles;
            public string InitialValue;
        }

        // object 型のフィールドに入るデータ型
        private static Type[] ObjectTypes = {
            typeof(StructData.SOP_OBJECT_HEADER), typeof(StructData.SOP_OBJECT_LINE),
            typeof(StructData.SOP_OBJECT_RECTANGLE), typeof(StructData.SOP_OBJECT_FILL),
            typeof(StructData.SOP_OBJECT_IMAGE), typeof(StructData.SOP_OBJECT_TEXT),
            typeof(StructData.SOP_OBJECT_TEXT_PRINTER), typeof(StructData.SOP_OBJECT_BARCODE_1D),
            typeof(StructData.SOP_OBJECT_BARCODE_2D), typeof(StructData.SOP_OBJECT_MACRO),
            typeof(StructData.DocMacro)
        };

        private static void Write(string file, object data)
        {
            // The extra types let the serializer handle fields declared as object, such as the
            // stored object data, by writing the runtime type into the XML and reading it back. A
            // type missing from ObjectTypes makes serialization throw InvalidOperationException.
            XmlSerializer serializer = new XmlSerializer(data.GetType(), ObjectTypes);
            // FileMode.Create replaces an existing file.
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fs, data);
            }
        }

        // 読めないファイルは例外
        private static object Read(string file, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type, ObjectTypes);
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                // Malformed XML or a different root element throws InvalidOperationException, and
                // a missing file throws FileNotFoundException; callers turn both into a failure
                // result.
                return serializer.Deserialize(fs);
            }
        }

        //======================================================================
        /// <summary>
        /// Writes the page header and every live object.
        /// </summary>
        public bool FileSave(string file)
        {
            SOP_FILE sop = new SOP_FILE();
            // Count minus one leaves out the page entry, and CopyTo starts at index 1; a layout
            // holding only the page saves an empty array.
            int count = GlobalData.ObjectAllList.Count - 1;

            sop.Header = GlobalData.SopHeader;
            sop.Objects = new StructData.StorageObjectItem[count];
            GlobalData.ObjectAllList.CopyTo(1, sop.Objects, 0, count);
            // Any I/O or serialization error gives false instead of an exception.
            try
            {
                Write(file, sop);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the layout with the file's. Returns the bytes read, or -1 when the file is
        /// missing or is not a layout file.
        /// </summary>
        public int FileLoad(string file)
        {
            SOP_FILE sop;
            try
            {
                sop = (SOP_FILE)Read(file, typeof(SOP_FILE));
            }
            catch
            {
                return -1;
            }
            // A file that parses but has no Objects element is rejected before the current layout
            // is touched.
            if (sop == null || sop.Objects == null)
            {
                return -1;
            }

            // The old layout is discarded only after the file has been read successfully.
            EditData2.NewEdit();
            // Both headers are set, so the saved header and the one being edited start out equal.
            GlobalData.SopHeader = sop.Header;
            GlobalData.HeaderInfo = sop.Header;
            // The loaded objects go after the new page entry, keeping their saved order.
            GlobalData.ObjectAllList.AddRange(sop.Objects);
            ViewData.ViewListMake();
            // The macro name is taken from the first macro object in the loaded list, or "" when
            // there is none.
            GlobalData.EditInfo.doc_macro = EditData2.MacroNameGet();

            // Returns the file size in bytes, not an object count.
            return (int)new FileInfo(file).Length;
        }

        /// <summary>
        /// 読み込んだファイルへ上書き保存
        /// </summary>
        public bool OverWrite()
        {
            // Saves to the path held in EditInfo.file_name, with the same result as FileSave.
            return FileSave(GlobalData.EditInfo.file_name);
        }

        //======================================================================
        public static bool StandaloneMacroFileSave(string file, ArrayList[] lists, string[] titles, string init)
        {
            STANDALONE_FILE macro = new STANDALONE_FILE();

            // Each ArrayList becomes a typed array, because the XML holds typed arrays and not
            // ArrayLists.
            macro.Slots = new StructData._StdDocMacroDestList[lists.Length][];
            for (int i = 0; i < lists.Length; i++)
            {
                macro.Slots[i] = (StructData._StdDocMacroDestList[])lists[i].ToArray(typeof(StructData._StdDocMacroDestList));
            }
            macro.Titles = titles;
            macro.InitialValue = init;
            try
            {
                Write(file, macro);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool StandaloneMacroFileLoad(string file, ref ArrayList[] lists, ref string[] titles, ref string init)
        {
            STANDALONE_FILE macro;
            try
            {
                macro = (STANDALONE_FILE)Read(file, typeof(STANDALONE_FILE));
            }
            catch
            {
                return false;
            }
            if (macro == null || macro.Slots == null || macro.Titles == null)
            {
                return false;
            }

            // The ref arguments are replaced only after a successful read, so on failure the
            // caller's lists, titles and initial value stay as they were.
            lists = new ArrayList[macro.Slots.Length];
            for (int i = 0; i < macro.Slots.Length; i++)
            {
                lists[i] = new ArrayList(macro.Slots[i]);
            }
            titles = macro.Titles;
            // The value read from the file replaces init, including when the file holds none.
            init = macro.InitialValue;
            return true;
        }
    }
}
