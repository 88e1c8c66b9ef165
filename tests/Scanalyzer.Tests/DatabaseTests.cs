/*
 * Tests the sample database's loading and the configuration model built from it. Load builds a
 * model's files on the UI thread from a SelectScannerConfig, and Reply frames scanner replies for
 * the response parsers. The checks cover default, master, blank and difference configurations; the
 * block overlay that joins interfaces sharing a block; refused or missing database files; a tag's
 * range check; and WriteMemory in extended mode. The registry's FileBase/CEZ setting and
 * TestPortCommands.ExtendedPortMode are shared state, and each is restored in a finally so that
 * later tests see the usual database and mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Scanalyzer.TestPortCommandsNameSpace;
using Xunit;

namespace Scanalyzer.Tests
{
    [Collection("Scanalyzer")]
    public class DatabaseTests
    {
        static ScannerFiles Load(string type, string version)
        {
            // Ui.Run must have run the action before it returns, or the value returned would still
            // be null.
            ScannerFiles files = null;
            Ui.Run(() =>
            {
                SelectScannerConfig ssc = new SelectScannerConfig();
                ssc.Type_String = type;
                ssc.Version_String = version;
                files = new CEZFileManager().BuildScannerFiles(ssc, null);
            });
            return files;
        }

        /// <summary>
        /// A scanner's reply: header 0x02, size, the payload, checksum.
        /// </summary>
        static ByteMessage Reply(params byte[] payload)
        {
            // The size byte counts the payload plus one. For example, six payload bytes give 02
            // 07, the six bytes, then a checksum byte of 0.
            List<byte> bytes = new List<byte> { 0x02, (byte)(payload.Length + 1) };
            bytes.AddRange(payload);
            bytes.Add(0);
            return new ByteMessage(bytes.ToArray());
        }

        [Fact]
        public void OpensTheSampleDatabaseForEachModel()
        {
            CEZFileManager cez = new CEZFileManager();
            Assert.Equal(new List<string> { "R0100" }, cez.GetFileNamesByType("8300", ".xml"));

            ScannerFiles laser = Load("8300", "R0100");
            Assert.Equal("8300", laser.ScannerConfiguration.Product);
            Assert.Equal("Laser", laser.EVTFile["Modules"]["01"]);
            Assert.NotNull(laser.Picture);

            // An unknown version still loads, and the file it takes is R0200.xml.
            ScannerFiles mosaic = Load("9800i", "no such version");
            Assert.Equal("9800i", mosaic.ScannerConfiguration.Product);
            // Only the part after the last '/' is compared.
            Assert.Equal("R0200.xml", mosaic.ScannerConfiguration.ConfigFileName.Substring(mosaic.ScannerConfiguration.ConfigFileName.LastIndexOf('/') + 1));
            Assert.True(mosaic.ScannerConfiguration.TagItems.ContainsKey(0x7FF8));
        }

        [Fact]
        public void DefaultMasterAndBlankConfigurations()
        {
            ConfigurationItemManager cim = Load("8300", "R0100").ScannerConfiguration;
            Assert.Equal(new List<ushort> { 1, 2, 3 }, cim.Interfaces());
            Assert.Equal("USB_COM", cim.InterfaceToNames[2]);
            Assert.True(cim.TagItems[0x0070].AccessSealed);
            Assert.True(cim.TagItems[0x0071].AccessCentralized);
            Assert.False(cim.TagItems[0x0080].TestPortWrite);
            Assert.Contains(cim.CategoriesAndValues["Beeper"], t => t == 0x0010);
            Assert.Equal(new List<ushort> { 0x0011 }, cim.CatSubCategories["Beeper"]["Tone"]);

            ConfigurationContainer defaults = cim.GetDefaultConfiguration();
            ConfigurationContainer master = cim.GetMasterConfiguration();
            Assert.Equal(new byte[] { 7 }, defaults.GetInterfaceTagItem(3, 0x0010).Value);
            Assert.Equal(new byte[] { 5 }, master.GetInterfaceTagItem(3, 0x0010).Value);
            // The same container keeps a two-byte value for tag 0x0001 on interface 3.
            Assert.Equal(new byte[] { 0, 3 }, defaults.GetInterfaceTagItem(3, 0x0001).Value);
            // A blank configuration starts with no tags.
            Assert.Equal(0, cim.GetBlankConfiguration("blank").FullTagCount);

            ConfigurationContainer delta = defaults.GetDifferencesFrom(master);
            delta.CurrentInterface = 3;
            // Differences are kept per interface: three tags differ on interface 3 and none on
            // interface 1.
            Assert.Equal(new List<ushort> { 0x0001, 0x0010, 0x0011 }, delta.GetTags());
            delta.CurrentInterface = 1;
            Assert.Empty(delta.GetTags());
        }

        [Fact]
        public void BlockOverlayJoinsInterfacesThatShareABlock()
        {
            ConfigurationItemManager cim = Load("8300", "R0100").ScannerConfiguration;
            // Before the overlay, a known interface translates to itself and an unknown one to 0.
            Assert.Equal(2, cim.TranslateInterface(2));
            Assert.Equal(0, cim.TranslateInterface(9));
            Assert.False(cim.IsBlockOverlayComplete);

            // Interfaces 1 and 2 are supported and share block 1; interface 3 is on block 2.
            cim.SetBlockOverlay(
                new ReadInterfaceAndBlockInformationResponse(Reply(0, 1, 1, 0, 2, 1, 0, 3, 1, 0, 4, 0)),
                new ReadValidIFTypesAndConfigBlocksResponse(Reply(1, 1, 2, 1, 3, 2)));
            Assert.True(cim.IsBlockOverlayComplete);
            // One interface is listed for each block: 1 for block 1 and 3 for block 2.
            Assert.Equal(new List<ushort> { 1, 3 }, cim.BlockInterfaces());
            Assert.Equal(1, cim.TranslateInterface(2));
            // Interface 4 is not supported, so it translates to 0.
            Assert.Equal(0, cim.TranslateInterface(4));

            ConfigurationContainer config = cim.GetBlankConfiguration("shared");
            config.CurrentInterface = 2;
            // Writing through interface 2 stores into block 1, so reading through interface 1
            // gives the same 9.
            config[0x0010] = new TagContainer(0x0010, new byte[] { 9 });
            config.CurrentInterface = 1;
            Assert.Equal(new byte[] { 9 }, config[0x0010].Value);

            ConfigurationContainer merged = cim.GetDefaultConfiguration();
            merged.MergeOverwriteConfig(config);
            Assert.Equal(new byte[] { 9 }, merged.GetInterfaceTagItem(2, 0x0010).Value);
            // The merge changes only the shared block, and interface 3 keeps the default 7.
            Assert.Equal(new byte[] { 7 }, merged.GetInterfaceTagItem(3, 0x0010).Value);
            ConfigurationContainer delta = merged.GetDifferencesFrom(cim.GetDefaultConfiguration());
            // Exactly one tag differs from the defaults after the merge.
            Assert.Equal(1, delta.FullTagCount);
        }

        [Fact]
        public void UnusableDatabaseIsRefusedOrAskedForAgain()
        {
            string bad = Path.Combine(Setup.Work, "bad.CEZ");
            // 64 zero bytes are not a readable database, and the constructor throws a
            // CryptographicException or a type derived from it.
            File.WriteAllBytes(bad, new byte[64]);
            string text = Path.Combine(Setup.Work, "database.txt");
            File.WriteAllText(text, "not a database");
            Setup.Set("FileBase", "CEZ", bad);
            try
            {
                Assert.ThrowsAny<CryptographicException>(() => new CEZFileManager());

                // A file without the extension ends the start after the message.
                Setup.Set("FileBase", "CEZ", text);
                Ui.Run(() =>
                {
                    using (Ui dialogs = Ui.CloseDialogs())
                    {
                        // A file that is not a database throws InvalidDataException after a
                        // message naming its path is shown and closed.
                        Assert.Throws<InvalidDataException>(() => new CEZFileManager());
                        Assert.Contains(text, dialogs.Closed);
                    }
                    // Lets the quit that Application.Exit posted go, as the program's own loop
                    // would take it.
                    Ui.Pump();
                });

                // A remembered database that has gone is asked for again.
                Setup.Set("FileBase", "CEZ", Path.Combine(Setup.Work, "moved.CEZ"));
                Ui.Run(() =>
                {
                    // The setting names a file that is not there, so the program opens a file
                    // dialog, and ChooseFile answers it with the real database.
                    using (Ui.ChooseFile(Setup.Database))
                    {
                        Assert.Equal(new List<string> { "R0100" }, new CEZFileManager().GetFileNamesByType("8300", ".xml"));
                    }
                });
                using (DataSaver ds = new DataSaver("FileBase"))
                {
                    // The chosen path is stored back under FileBase/CEZ.
                    Assert.Equal(Setup.Database, ds.GetString("CEZ", ""));
                }
            }
            finally
            {
                // Restores the database path for the other tests in the collection, even when an
                // assertion above fails.
                Setup.Set("FileBase", "CEZ", Setup.Database);
            }
        }

        /// <summary>
        /// A value without attributes is kept under its own key even before the name; a range
        /// near the int maximum is checked by its step.
        /// </summary>
        [Fact]
        public void RangeTagFromItsDefinition()
        {
            XmlReader reader = XmlReader.Create(new StringReader("<tagitem labelprog=\"3\" tagtype=\"Base\" readonly=\"0\"><value>7</value>" +
                "<number>0020</number><name>CI_TEST_RANGE</name><productmask>65535</productmask><values type=\"Range\" size=\"4\"></values>" +
                "<minimum>0</minimum><maximum>2147483646</maximum><increment>2</increment><default>00000000</default></tagitem>"));
            reader.MoveToContent();
            TagStrings ts = new TagStrings(reader, new[] { "RS232" });
            // The value element comes before name, and it is still stored under the key "value".
            Assert.Equal("7", ts.Values["value"]);

            Dictionary<string, ushort> interfaces = new Dictionary<string, ushort> { { "RS232", 1 } };
            // The interface names map to their numbers here.
            TagItemDetails tid = new TagItemDetails(ts, ref interfaces);
            // The check runs on a task with a five-second wait, so a check that never ends fails
            // the test instead of hanging it. The range maximum is 2147483646 and the step is 2.
            System.Threading.Tasks.Task<bool> odd = System.Threading.Tasks.Task.Run(() => tid.ValidateTagItem(new TagContainer(0x0020, new byte[] { 0, 0, 0, 5 }), false, false));
            Assert.True(odd.Wait(5000));
            Assert.False(odd.Result);
            // The same check accepts the bytes 0, 0, 0, 7.
            Assert.True(tid.ValidateTagItem(new TagContainer(0x0020, new byte[] { 0, 0, 0, 7 }), false, false));
        }

        [Fact]
        public void WriteMemoryDataInExtendedMode()
        {
            // ExtendedPortMode is static, so it is set only around this test and cleared in the
            // finally.
            TestPortCommands.ExtendedPortMode = true;
            try
            {
                WriteMemory wm = new WriteMemory(0x1000, new byte[] { 1, 2, 3 });
                // Replacing DataArray changes the data but keeps the address at 0x1000.
                wm.DataArray = new byte[] { 4, 5, 6 };
                Assert.Equal(0x1000u, wm.Address);
                Assert.Equal(new byte[] { 4, 5, 6 }, wm.DataArray);
            }
            finally
            {
                TestPortCommands.ExtendedPortMode = false;
            }
        }
    }
}
