using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Scanalyzer.TestPortCommandsNameSpace;
using Xunit;

namespace Scanalyzer.Tests
{
    [Collection("Scanalyzer")]
    public class DatabaseTests
    {
        static ScannerFiles Load(string type, string version)
        {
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

            ScannerFiles mosaic = Load("9800i", "no such version");
            Assert.Equal("9800i", mosaic.ScannerConfiguration.Product);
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
            Assert.Equal(new byte[] { 0, 3 }, defaults.GetInterfaceTagItem(3, 0x0001).Value);
            Assert.Equal(0, cim.GetBlankConfiguration("blank").FullTagCount);

            ConfigurationContainer delta = defaults.GetDifferencesFrom(master);
            delta.CurrentInterface = 3;
            Assert.Equal(new List<ushort> { 0x0001, 0x0010, 0x0011 }, delta.GetTags());
            delta.CurrentInterface = 1;
            Assert.Empty(delta.GetTags());
        }

        [Fact]
        public void BlockOverlayJoinsInterfacesThatShareABlock()
        {
            ConfigurationItemManager cim = Load("8300", "R0100").ScannerConfiguration;
            Assert.Equal(2, cim.TranslateInterface(2));
            Assert.Equal(0, cim.TranslateInterface(9));
            Assert.False(cim.IsBlockOverlayComplete);

            // Interfaces 1 and 2 are supported and share block 1; interface 3 is on block 2.
            cim.SetBlockOverlay(
                new ReadInterfaceAndBlockInformationResponse(Reply(0, 1, 1, 0, 2, 1, 0, 3, 1, 0, 4, 0)),
                new ReadValidIFTypesAndConfigBlocksResponse(Reply(1, 1, 2, 1, 3, 2)));
            Assert.True(cim.IsBlockOverlayComplete);
            Assert.Equal(new List<ushort> { 1, 3 }, cim.BlockInterfaces());
            Assert.Equal(1, cim.TranslateInterface(2));
            Assert.Equal(0, cim.TranslateInterface(4));

            ConfigurationContainer config = cim.GetBlankConfiguration("shared");
            config.CurrentInterface = 2;
            config[0x0010] = new TagContainer(0x0010, new byte[] { 9 });
            config.CurrentInterface = 1;
            Assert.Equal(new byte[] { 9 }, config[0x0010].Value);

            ConfigurationContainer merged = cim.GetDefaultConfiguration();
            merged.MergeOverwriteConfig(config);
            Assert.Equal(new byte[] { 9 }, merged.GetInterfaceTagItem(2, 0x0010).Value);
            Assert.Equal(new byte[] { 7 }, merged.GetInterfaceTagItem(3, 0x0010).Value);
            ConfigurationContainer delta = merged.GetDifferencesFrom(cim.GetDefaultConfiguration());
            Assert.Equal(1, delta.FullTagCount);
        }

        [Fact]
        public void UndecryptableDatabaseIsRefused()
        {
            string bad = Path.Combine(Setup.Work, "bad.CEZ");
            File.WriteAllBytes(bad, new byte[64]);
            Setup.Set("FileBase", "CEZ", bad);
            try
            {
                Assert.ThrowsAny<CryptographicException>(() => new CEZFileManager());
            }
            finally
            {
                Setup.Set("FileBase", "CEZ", Setup.Database);
            }
        }
    }
}
