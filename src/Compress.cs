/*
 * Converts scan lines (row stride line_size, one byte per eight pixels) into printer raster
 * commands. Each converter writes them into the caller's image array, starting at size and
 * advancing it, without checking the array's length, so the caller must make it large enough. The
 * TTP-24M path sends bands of rows, choosing for each row between a blank marker, a repeat marker,
 * a diff, run-length coding or raw bytes. The Datecs-named path sends 24-row blocks, each followed
 * by a paper feed. Both paths read the static width and band limit, which SetPrintWidth and
 * SetCompressHeight change for all later calls, so set them before converting.
 */
using System;

namespace LayoutDesigner2_SDK
{
    /// <summary>
    /// 画像圧縮サブルーチン
    /// </summary>
    public static class Compress
    {
        /// <summary>
        /// Maximum number of rows per band in CompressBitmap. The band's row count is written as
        /// one byte, so SetCompressHeight keeps this within 1..255.
        /// </summary>
        private static int comp_limit_normal = 255;
        /// <summary>
        /// Printer line width in bytes, which every encoder pads or codes to. Only SetPrintWidth
        /// changes it, and only to one of its listed values.
        /// </summary>
        private static int other_width = 72;   // 72ﾄﾞｯﾄの長さ

        /// <summary>
        /// Counts the bytes from add[top] onward that equal pt, stopping at the first mismatch or
        /// after len bytes. Callers pass pt = add[top], so the result is a run length, at least 1
        /// whenever len is positive.
        /// </summary>
        private static int src_buff_eq(Byte pt, Byte[] add, int top, int len)
        {
            int pos = 0;

            for (; pos < len; pos++)
            {
                if (pt != add[top + pos])
                {
                    break;
                }
            }
            return (pos);
        }

        /// <summary>
        /// Returns how long a stretch starting at top has no byte equal to its successor, i.e. the
        /// literal bytes before a repeated pair begins. It compares pairs, so it never counts the
        /// last of the len bytes, and with len 1 it returns 0.
        /// </summary>
        private static int src_buff_ne(Byte[] add, int top, int len)
        {
            int pos = 0;

            for (; pos < len - 1; pos++)
            {
                if (add[top + pos] == add[top + pos + 1])
                {
                    break;
                }
            }
            return (pos);
        }

        /// <summary>
        /// バッファの内容比較
        /// </summary>
        /// <param name="dst"></param>
        /// <param name="src"></param>
        /// <param name="cnt"></param>
        /// <returns></returns>
        private static int buffcmp(Byte[] dst, Byte[] src, int cnt)
        {
            // Counts every differing position instead of stopping at the first one, but the only
            // caller tests the result against zero.
            int diff_count = 0;

            for (int i = 0; i < cnt; i++)
            {
                if (dst[i] != src[i])
                {
                    diff_count++;
                }
            }
            return (diff_count);
        }

        /// <summary>
        /// Codes exactly other_width bytes as 00 followed by blocks. A block is either a count
        /// below 80 and that many literal bytes, or (run-1)|80 and the repeated byte. Returns the
        /// total length, including the leading 00. For example, 72 zero bytes become 00 C7 00,
        /// three bytes.
        /// </summary>
        private static int normal_compress(Byte[] new_data, ref Byte[] command)
        {
            int i, j;
            int n;

            n = 0;
            command[n++] = 0x00;
            j = 0;
            do
            {
                i = src_buff_eq(new_data[j], new_data, j, other_width - j);
                // A run of one is not worth a run block, so it starts a literal stretch that ends
                // where the next repeated pair begins. For example, A B C C gives literal A B,
                // then a run of two C.
                if (i < 2)
                {
                    i = src_buff_ne(new_data, j, other_width - j);
                    // src_buff_ne never counts the final byte, so a literal stretch that reaches
                    // the end of the line is lengthened by one. At j = 71 of 72 it returns 0, this
                    // makes it 1, and the loop still advances.
                    if (other_width - 1 == j + i)
                    {
                        i++;
                    }
                    command[n++] = (byte)i;
                    for (int x = 0; x < i; x++)
                    {
                        command[n + x] = new_data[j + x];
                    }
                    n += i;
                }
                else
                {
                    command[n++] = (byte)((i - 1) | 0x80);
                    command[n++] = new_data[j];
                }
                j = j + i;
            } while (j < other_width);

            return (n);
        }

        /// <summary>
        /// Codes a row as 03, then an index byte and the new value for each of the first loop
        /// positions that differ from the previous row, then a closing 80. Each changed byte costs
        /// two bytes, so this wins only when few bytes change.
        /// </summary>
        private static int diff_compress(Byte[] new_data, Byte[] old_data, int loop, ref Byte[] command)
        {
            int i;
            int n;

            n = 0;
            command[n++] = 0x03;
            for (i = 0; i < loop; i++)
            {
                if (new_data[i] != old_data[i])
                {
                    command[n++] = (Byte)i;
                    command[n++] = new_data[i];
                }
            }
            command[n++] = 0x80;
            return (n);
        }

        /// <summary>
        /// TTP-24M 用の画像
        /// </summary>
        /// <param name="bitmap_width"></param>
        /// <param name="bitmap_height"></param>
        /// <param name="line_size"></param>
        /// <param name="scan_line"></param>
        /// <param name="image"></param>
        /// <param name="size"></param>
        public static void CompressBitmap(int bitmap_width, int bitmap_height, int line_size, byte[] scan_line, ref byte[] image, ref int size)
        {
            Int64 noffset, plus_count, loop;
            int i, ind, x, y, n, m, j, all_width, width_loop;
            Byte[] line_a = new Byte[256];
            Byte[] line_b = new Byte[256];
            Byte[] new_data, other_data;
            Byte[] diff_data = new Byte[256];
            Byte[] com_data = new Byte[256];

            // Rows are cut into bands of at most comp_limit_normal rows, each headed by 12 76 and
            // the row count. A height of 600 with the default limit gives bands of 255, 255 and 90
            // rows. all_width rounds the dot width up to bytes (300 dots give 38), and width_loop
            // caps the bytes copied at other_width.
            loop = bitmap_height;
            all_width = bitmap_width / 8;
            if (bitmap_width % 8 != 0)
            {
                all_width++;
            }
            if (all_width > other_width)
            {
                width_loop = other_width;
            }
            else
            {
                width_loop = all_width;
            }
            /* スキャンデータの展開 */
            noffset = plus_count = 0;
            while (noffset < loop)
            {
                if ((loop - noffset) >= comp_limit_normal)
                {
                    plus_count = comp_limit_normal;
                }
                else
                {
                    plus_count = loop - noffset;
                }
                image[size++] = 0x12; /* DLE */
                image[size++] = 0x76;
                image[size++] = (byte)plus_count;
                for (ind = 0; ind < plus_count; ind++)
                {
                    // The two line buffers alternate by row parity, so other_data still holds the
                    // previous row of the same band for the repeat and diff checks.
                    if ((ind & 0x1) != 0)
                    {
                        new_data = line_b;
                        other_data = line_a;
                    }
                    else
                    {
                        new_data = line_a;
                        other_data = line_b;
                    }
                    /* 全域を消去 72*/
                    for (y = 0; y < other_width; y++)
                    {
                        new_data[y] = 0;
                    }
                    // Clearing first leaves every byte past the bitmap's width at zero, so a
                    // narrow bitmap is padded to the full printer width. Rows are read at stride
                    // line_size, which may run past all_width.
                    for (y = 0; y < width_loop; y++)
                    {
                        new_data[y] = scan_line[(int)((noffset + ind) * line_size + y)];
                    }
                    if (other_width > all_width)
                    {
                        /* 全域を消去 */
                        for (i = 0; i < other_width - all_width; i++)
                        {
                            new_data[all_width + i] = 0;
                        }
                    }
                    /* 0 check */
                    x = src_buff_eq(new_data[0], new_data, 0, other_width);
                    // A row that is all zero is sent as the single byte 01, wherever it falls in
                    // the band.
                    if (new_data[0] == 0 && x == other_width)
                    {
                        image[size++] = 0x01;
                    }
                    else if (ind == 0)
                    {
                        /* ind=0に同じデータがあることは不可 */
                        n = normal_compress(new_data, ref com_data);
                        // The first row of a band has no earlier row in the band, so only
                        // run-length coding is tried. If that takes other_width + 2 bytes or more,
                        // the row is sent raw as 00, the width and the bytes, the same layout as
                        // one literal block covering the whole line.
                        if ((other_width + 2) <= n)
                        {
                            /* 更に小さくなるのは不可 */
                            image[size++] = 0x00;
                            image[size++] = (byte)other_width;
                            for (i = 0; i < other_width; i++)
                            {
                                image[size++] = new_data[i];
                            }
                        }
                        else
                        {
                            for (i = 0; i < n; i++)
                            {
                                image[size++] = com_data[i];
                            }
                        }
                    }
                    else
                    {
                        // A row whose first all_width bytes match the previous row is sent as the
                        // single byte 02.
                        if ((buffcmp(other_data, new_data, all_width)) == 0)
                        {
                            image[size++] = 0x02;
                            continue;
                        }
                        m = diff_compress(new_data, other_data, all_width, ref diff_data);
                        n = normal_compress(new_data, ref com_data);
                        // Raw bytes are used only when both codings reach other_width + 2 bytes.
                        // Otherwise the shorter coding wins, and a tie goes to run-length coding.
                        if ((other_width + 2) <= m && (other_width + 2) <= n)
                        {
                            image[size++] = 0x00;
                            image[size++] = (byte)other_width;
                            for (i = 0; i < other_width; i++)
                            {
                                image[size++] = new_data[i];
                            }
                        }
                        else if (m < n)
                        {
                            for (i = 0; i < m; i++)
                            {
                                image[size++] = diff_data[i];
                            }
                        }
                        else
                        {
                            for (i = 0; i < n; i++)
                            {
                                image[size++] = com_data[i];
                            }
                        }
                    }
                }
                noffset += plus_count;
            }
        }

        /// <summary>
        /// TTP-24M 用の描画TAG
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="line_size"></param>
        /// <param name="scan_line"></param>
        /// <param name="image"></param>
        /// <param name="size"></param>
        public static void NormalBitmap(int width, int height, int line_size, byte[] scan_line, ref byte[] image, ref int size)
        {
            int i, j, all_width;
            /* 横ビット数 */
            all_width = width / 8;
            if (width % 8 != 0)
            {
                all_width++;
            }
            // Sends rows uncompressed as 1B 62, the byte width, then the height as two bytes with
            // the low byte first (300 is written 2C 01). After that come all_width bytes from each
            // row; any row bytes past all_width, up to line_size, are skipped.
            image[size++] = 0x1b; /* ESC */
            image[size++] = 0x62;
            image[size++] = (byte)all_width;
            image[size++] = (byte)(height & 0xff);
            image[size++] = (byte)((height >> 8) & 0xff);
            for (j = 0; j < height; j++)
            {
                for (i = 0; i < line_size; i++)
                {
                    if (i < all_width)
                    {
                        image[size++] = scan_line[line_size * j + i];
                    }
                }
            }
        }

        private static int src_buff_eq_datecs(Byte pt, Byte[] add, int top, int len)
        {
            int pos = 0;

            for (; pos < len; pos++)
            {
                if (pt != add[top + pos])
                {
                    break;
                }
            }
            return (pos);
        }

        private static int src_buff_ne_datecs(Byte[] add, int top, int len)
        {
            int pos = 0;

            for (; pos < len - 1; pos++)
            {
                if (add[top + pos] == add[top + pos + 1])
                {
                    break;
                }
            }
            return (pos);
        }

        /// <summary>
        /// Appends the coding of other_width bytes of new_data at offset l and advances l, with no
        /// leading header. A byte with both top bits set marks a run: its low six bits give the
        /// count and the next byte is the value.
        /// </summary>
        private static void normal_compress_datecs(Byte[] new_data, ref Byte[] command, ref int l)
        {
            int i, j;

            j = 0;
            do
            {
                /*  i = 連続データチェック */
                i = src_buff_eq_datecs(new_data[j], new_data, j, other_width - j);
                if (i < 2)
                {
                    /* j バイトのデータ */
                    i = src_buff_ne_datecs(new_data, j, other_width - j);
                    if (other_width - 1 == j + i)
                    {
                        i++;
                    }
                    int n;
                    int x;

                    n = x = 0;
                    for (n = 0; n < i; n++)
                    {
                        // A literal byte of C0 or above would be read as a run marker, so it is
                        // sent as C1 followed by itself, a run of one.
                        if ((new_data[j + n] & 0xC0) == 0xC0)
                        {
                            command[l + x++] = 0xC1;
                        }
                        command[l + x++] = new_data[j + n];
                    }
                    l = l + x;
                }
                else if (i > 0x3f)
                {
                    // Six bits hold at most 63, so a longer run is split into FF (63 copies) and a
                    // second marker for the rest. A run of 72 zero bytes becomes FF 00 C9 00.
                    command[l++] = (0xff);
                    command[l++] = new_data[j];
                    command[l++] = (byte)((i - 0x3f) | 0xc0);
                    command[l++] = new_data[j];
                }
                else
                {
                    command[l++] = (byte)(i | 0xc0);
                    command[l++] = new_data[j];
                }
                j = j + i;
            } while (j < other_width);
        }

        public static void CompressBitmapDatecs(int width, int height, int line_size, byte[] scan_line, ref byte[] image, ref int size)
        {
            // Height is cut into blocks of 24 rows, each headed by 1B 2A 11 and line_size. Every
            // row byte is mapped through the GlobalData.reverse_bit table and then run-length
            // coded. In the last block, rows past the height are sent as zero rows.
            int x, y, i, n, k;
            int l;
            Byte[] data = new Byte[line_size];

            /* have a line number */
            x = height / 24;
            if (height % 24 != 0)
            {
                x++;
            }
            l = height;
            for (y = 0; y < x; y++)
            {
                image[size++] = 0x1b;  // ESC
                image[size++] = 0x2a;  // *
                image[size++] = 0x11;  // 0x11   24 dot TTP-225
                image[size++] = (byte)(line_size);

                /* DATA */
                for (i = 0; i < 24; i++)
                {
                    if (height > ((y * 24) + i))
                    {
                        for (k = 0; k < line_size; k = k + 1)
                        {
                            n = scan_line[line_size * (y * 24 + i) + k];
                            data[k] = GlobalData.reverse_bit[n];
                        }
                        // The coder reads other_width bytes of data, not line_size, while the
                        // block header still carries line_size.
                        normal_compress_datecs(data, ref image, ref size);
                    }
                    else
                    {
                        for (k = 0; k < line_size; k++)
                        {
                            data[k] = 0;
                        }
                        normal_compress_datecs(data, ref image, ref size);
                    }
                }
                /* 24ドット or 残りドット送り */
                if (l < 24)
                {
                    // Each block ends with the feed 1B 4A n: 24 rows for a full block, the
                    // remaining count for the last one. A height of 50 gives feeds of 24, 24 and
                    // 2, though the last block still carries 24 rows of data.
                    image[size++] = 0x1b;
                    image[size++] = 0x4a;
                    image[size++] = (byte)l;
                }
                else
                {
                    image[size++] = 0x1b;
                    image[size++] = 0x4a;
                    image[size++] = 0x18;
                }

                l = l - 24;
            }
        }

        public static void NormalBitmapDatecs(int width, int height, int line_size, byte[] scan_line, ref byte[] image, ref int size)
        {
            int x, y, i, n, k;
            int l;

            /* y方向ブロック数 */
            x = height / 24;
            if (height % 24 != 0)
            {
                x++;
            }
            l = height;

            for (y = 0; y < x; y++)
            {
                image[size++] = 0x1b;  // ESC
                image[size++] = 0x2a;  // *
                // Uses the same 24-row blocks, reverse_bit mapping and feeds as
                // CompressBitmapDatecs, but with mode 10, and sends each row's line_size bytes
                // uncoded.
                image[size++] = 0x10;  // 0x10 non compress
                image[size++] = (byte)(line_size);

                /* DATA */
                for (i = 0; i < 24; i++)
                {
                    if (height > ((y * 24) + i))
                    {
                        for (k = 0; k < line_size; k = k + 1)
                        {
                            n = scan_line[line_size * (y * 24 + i) + k];
                            image[size++] = GlobalData.reverse_bit[n];
                        }
                    }
                    else
                    {
                        for (k = 0; k < line_size; k++)
                        {
                            image[size++] = 0;
                        }
                    }
                }
                /* 24ドット or 残りドット送り */
                if (l < 24)
                {
                    image[size++] = 0x1b;
                    image[size++] = 0x4a;
                    image[size++] = (byte)l;
                }
                else
                {
                    image[size++] = 0x1b;
                    image[size++] = 0x4a;
                    image[size++] = 0x18;
                }

                l = l - 24;
            }
        }

        /// <summary>
        /// 接続プリンタの印字幅の設定
        /// </summary>
        /// <param name="width">印字幅[バイト]</param>
        public static void SetPrintWidth(int width)
        {
            // Only the listed byte widths are accepted; any other value leaves the previous width
            // in place. Every buffer here holds 256 bytes, so all the listed widths fit.
            switch (width)
            {
                case 72:
                case 104:
                case 80:
                case 54:
                case 56:
                case 48:
                    other_width = width; /* プリンタの印字幅 */
                    break;
            }
        }

        /// <summary>
        /// バンド印刷のサイズ　255行以下
        /// </summary>
        /// <param name="height">バンド印刷のサイズ １～２５５行以下</param>
        public static void SetCompressHeight(int height)
        {
            /* 圧縮する数 */
            if (height < 256 && height > 0)
            {
                // Values outside 1..255 are ignored, because CompressBitmap writes a band's row
                // count as a single byte.
                comp_limit_normal = height;
            }
        }
    }
}
