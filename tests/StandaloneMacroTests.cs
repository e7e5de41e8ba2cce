/*
 * Tests the three standalone macro slots. Commands and titles must be set and read back. Malformed
 * commands and out-of-range slots must be refused with the macro error codes. Slots, titles and
 * the initial value must be saved and loaded back. Registering a slot on a printer must spool
 * exactly the expected bytes.
 */
using System.IO;
using System.Linq;
using LayoutDesigner2_SDK;
using Xunit;

namespace LabelSdk.Tests
{
    public class StandaloneMacroTests : SdkTest
    {
        /// <summary>
        /// Each command is a name and nine fields: six numbers, two strings and a repeat count at
        /// the end, which is why FEED with count 2 is sent twice.
        /// </summary>
        private static readonly string[] Macro = {
            "FEED,5,0,0,0,0,0,,,2", "QR_CODE,1,2,0,0,0,0,AB,,1", "STRVAL_SET,7,0,0,0,0,0,,xy,1",
            "INCDEC_SETTING,1,2,3,4,0,0,,,1", "FULL_CUT,0,0,0,0,0,0,,,1" };

        public StandaloneMacroTests()
        {
            // Clears the slots before each test, since they are static SDK state.
            api.InitStandaloneMacro();
        }

        /// <summary>
        /// Asks for the slot's command count first, then reads exactly that many commands.
        /// </summary>
        private string[] Slot(int slot)
        {
            int count = -1;
            Assert.True(api.GetStandaloneMacroCount(slot, ref count));
            string[] cmds = new string[count];
            Assert.True(api.GetStandaloneMacroData(slot, ref cmds));
            return cmds;
        }

        [Fact]
        public void SetSlotAndTitleReadBack()
        {
            Assert.True(api.SetStandaloneMacroData(1, Macro));
            Assert.True(api.SetStandaloneMacroTitle(1, "Second"));
            Assert.Equal(Macro, Slot(1));
            // Untouched slots stay empty, and a default title is MACRO plus the slot number plus
            // one, so slot 2 is MACRO3.
            Assert.Empty(Slot(0));
            string title = "";
            Assert.True(api.GetStandaloneMacroTitle(1, ref title));
            Assert.Equal("Second", title);
            Assert.True(api.GetStandaloneMacroTitle(2, ref title));
            Assert.Equal("MACRO3", title);
        }

        [Fact]
        public void MalformedCommandsAndSlotsAreRejected()
        {
            // Each of these must be refused: wrong field counts, an unknown name, 256 in a number
            // field or in the repeat count, -1, and a non-number.
            string[] bad = {
                "FEED,5,0,0,0,0,0,,1", "QR_CODE,1,2,0,0,0,0,A,B,,1", "JUMP,5,0,0,0,0,0,,,1",
                "FEED,256,0,0,0,0,0,,,1", "FEED,5,0,0,0,0,256,,,1", "FEED,-1,0,0,0,0,0,,,1",
                "FEED,x,0,0,0,0,0,,,1", "FEED,5,0,0,0,0,0,,,256" };
            foreach (string cmd in bad)
            {
                Assert.False(api.SetStandaloneMacroData(0, new[] { cmd }), cmd);
                Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_SET, api.ResultErrorCode);
            }
            // Slots run from 0 to 2, so 3 and -1 are refused.
            Assert.False(api.SetStandaloneMacroData(3, new[] { Macro[0] }));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_SET, api.ResultErrorCode);
            Assert.False(api.SetStandaloneMacroTitle(3, "x"));
            string[] cmds = new string[1];
            string title = "";
            Assert.False(api.GetStandaloneMacroData(3, ref cmds));
            Assert.False(api.GetStandaloneMacroTitle(-1, ref title));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_GET, api.ResultErrorCode);
            // None of the refused commands reached slot 0.
            Assert.Empty(Slot(0));
            // The 31 commands are stored, yet the count query for that slot fails and reports 0.
            Assert.True(api.SetStandaloneMacroData(2, Enumerable.Repeat(Macro[0], 31).ToArray()));
            int count = -1;
            Assert.False(api.GetStandaloneMacroCount(2, ref count));
            Assert.Equal(0, count);
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_GET, api.ResultErrorCode);
        }

        [Fact]
        public void SavedMacrosLoadBackAfterInit()
        {
            Assert.True(api.SetStandaloneMacroData(0, Macro.Take(2).ToArray()));
            Assert.True(api.SetStandaloneMacroData(2, Macro.Skip(2).ToArray()));
            Assert.True(api.SetStandaloneMacroTitle(2, "Third"));
            // The initial value is static and is written into the file along with the slots.
            StandaloneModeMacro.textBox_initial_value = "42";
            string file = Path.Combine(dir, "macro.xml");
            Assert.True(api.SaveStandaloneMacro(file));

            // Clearing the slots before the load means the checks see only what the file restored,
            // including the empty slot 1.
            api.InitStandaloneMacro();
            int size = 0;
            Assert.True(api.LoadStandaloneMacro(file, ref size));
            Assert.Equal(Macro.Take(2), Slot(0));
            Assert.Empty(Slot(1));
            Assert.Equal(Macro.Skip(2), Slot(2));
            string title = "";
            Assert.True(api.GetStandaloneMacroTitle(2, ref title));
            Assert.Equal("Third", title);
            Assert.Equal("42", StandaloneModeMacro.textBox_initial_value);

            // A missing file fails with the load error code.
            Assert.False(api.LoadStandaloneMacro(Path.Combine(dir, "missing.xml"), ref size));
            Assert.Equal(LibApi.ERROR_CODE_STANDALONE_MACRO_LOAD, api.ResultErrorCode);
        }

        [Fact]
        public void RegistSendsTheSlotsCommandsToThePrinter()
        {
            Assert.True(api.SetStandaloneMacroData(1, Macro));
            Assert.True(api.SetStandaloneMacroTitle(1, "Ab"));
            StandaloneModeMacro.textBox_initial_value = "42";
            Assert.True(api.RegistStandaloneMacro(Printer("SK1-311"), 1));
            byte[] job = Spooled("SK1-311");

            // Each FEED,5 with repeat 2 becomes two 3-byte feeds; every other command becomes a
            // fixed prefix followed by its number and string fields.
            byte[] native = {
                0x1B, 0x4A, 5, 0x1B, 0x4A, 5,
                0x1D, 0x51, 0x71, 1, 2, (byte)'A', (byte)'B',
                0x1D, 0x53, 0x76, 7, (byte)'x', (byte)'y',
                0x1D, 0x43, 0x49, 1, 2, 3, 4,
                0x1B, 0x69 };
            // The length byte covers 3 bytes before the native commands, the 28 native bytes, 3
            // bytes after them and the 10-byte initial value block, 44 in all.
            int length = 3 + native.Length + 3 + 10;
            // The title "Ab" goes out as its own bytes, and the initial value "42" is padded to
            // six digits.
            byte[] tail = new byte[] { 0x1C, (byte)':', 2, 0x01, (byte)'A', (byte)'b', 0x02, (byte)length, 0,
                    0x1D, (byte)'C', (byte)'3', 0x03, (byte)'0', (byte)'0', (byte)'0', (byte)'0', (byte)'4', (byte)'2',
                    0x1C, (byte)'O', 0x01 }
                .Concat(native).Concat(new byte[] { 0x1C, (byte)'P', 0x01, 0x00 }).ToArray();

            // The job opens with a fixed five-byte header, and the three bytes just before the
            // tail are also fixed; the bytes between them are not checked.
            Assert.Equal(new byte[] { 0x1B, 0x40, 0x1C, (byte)'Q', 0x01 }, job.Take(5));
            Assert.Equal(tail, job.Skip(job.Length - tail.Length));
            Assert.Equal(new byte[] { 0x1C, (byte)'R', 0x01 }, job.Skip(job.Length - tail.Length - 3).Take(3));
        }
    }
}
