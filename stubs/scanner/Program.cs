using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace ScannerStandIn
{
    /// <summary>
    /// Stand-in for a fixed barcode scanner (a device this machine lacks). It speaks the test-port
    /// and bootloader protocols on stdin/stdout, put on a pseudo-terminal by socat, and answers
    /// from its own state: identity, current interface, configuration values per block (seeded
    /// from the sample database's XML defaults), features, event records, memory and bootloader
    /// blocks.
    /// Usage: Scanner.exe [type code: 42 = 8300, 55 = 9800i] [--boot]
    /// </summary>
    class Program
    {
        const byte ACK = 0x06, NAK = 0x15, BEL = 0x07;
        const uint CompileTimeAddress = 0x00100000;

        static Stream Input, Output;
        static TextWriter Trace = TextWriter.Null;

        ushort Type;
        string Folder, McfVersion, AppCode;
        bool Boot, Extended;
        ushort CurrentInterface;
        readonly List<ushort> Interfaces = new List<ushort>();
        readonly Dictionary<ushort, byte> BlockOf = new Dictionary<ushort, byte>();
        readonly Dictionary<byte, Dictionary<ushort, byte[]>> Defaults = new Dictionary<byte, Dictionary<ushort, byte[]>>();
        Dictionary<byte, Dictionary<ushort, byte[]>> Current, User, Factory;
        readonly Queue<byte[]> BlockReads = new Queue<byte[]>();
        ushort Features = 0x0001;
        char ConfigMarker = 'f';
        readonly List<uint> ErasedBlocks = new List<uint>();
        readonly List<uint> ProgrammedPages = new List<uint>();
        int S37Records = 0;

        /// <summary>
        /// Event records: type, module, code, event data, additional data, hours, count.
        /// </summary>
        static readonly int[][] Events = { new[] { 1, 1, 1, 0x10, 2, 120, 3 }, new[] { 2, 2, 1, 0x20, 0, 310, 1 } };
        static readonly Dictionary<byte, uint> Statistics = new Dictionary<byte, uint> { { 1, 1500 }, { 2, 42 }, { 3, 730 } };

        static void Main(string[] args)
        {
            Program scanner = new Program(args.Length > 0 ? ushort.Parse(args[0]) : (ushort)42, args.Contains("--boot"));
            if (Environment.GetEnvironmentVariable("SCANNER_TRACE") != null)
            {
                Trace = new StreamWriter(Environment.GetEnvironmentVariable("SCANNER_TRACE"), true) { AutoFlush = true };
            }
            Input = Console.OpenStandardInput();
            Output = Console.OpenStandardOutput();
            Console.Error.WriteLine("Ready.");
            byte[] frame;
            while ((frame = scanner.ReadFrame()) != null)
            {
                byte[] reply;
                try
                {
                    reply = scanner.Answer(frame);
                }
                catch (IndexOutOfRangeException)
                {
                    // A command too short for what it reads is one it cannot answer.
                    reply = Single(NAK);
                }
                Trace.WriteLine("{0} -> {1}", BitConverter.ToString(frame), BitConverter.ToString(reply));
                Output.Write(reply, 0, reply.Length);
                Output.Flush();
            }
        }

        Program(ushort type, bool boot)
        {
            Type = type;
            Boot = boot;
            if (type == 55)
            {
                Folder = "Alrevik9800i"; McfVersion = "R0200"; AppCode = "DR9800A100";
            }
            else
            {
                Folder = "AlrevikFxdLaser"; McfVersion = "R0100"; AppCode = "DR8300A100";
            }
            LoadDefaults();
            Current = Copy(Defaults);
            User = Copy(Defaults);
            Factory = Copy(Defaults);
        }

        /// <summary>
        /// The model's per-interface defaults from the sample database; the first two interfaces
        /// share block 1, each other one has its own.
        /// </summary>
        void LoadDefaults()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "Scanalyzer", "Database")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(dir, "Scanalyzer", "Database", Folder, McfVersion + ".xml"));
            List<string> names = xml.SelectNodes("//interface").Cast<XmlNode>().Select(n => n.InnerText).ToList();
            Dictionary<string, ushort> ids = new Dictionary<string, ushort>();
            foreach (XmlNode tag in xml.SelectNodes("//tagitem"))
            {
                ushort number = Convert.ToUInt16(tag["number"].InnerText, 16);
                foreach (string name in names)
                {
                    XmlElement value = tag[name];
                    if (value == null || value.InnerText.Length == 0)
                    {
                        continue;
                    }
                    byte[] bytes = Hex(value.InnerText);
                    if (number == 0x0001)
                    {
                        ushort id = (ushort)(bytes[0] << 8 | bytes[1]);
                        ids[name] = id;
                        Interfaces.Add(id);
                        BlockOf[id] = (byte)Math.Max(1, Interfaces.Count - 1);
                        if (!Defaults.ContainsKey(BlockOf[id]))
                        {
                            Defaults[BlockOf[id]] = new Dictionary<ushort, byte[]>();
                        }
                    }
                    Defaults[BlockOf[ids[name]]][number] = bytes;
                }
            }
            CurrentInterface = Interfaces[0];
        }

        static Dictionary<byte, Dictionary<ushort, byte[]>> Copy(Dictionary<byte, Dictionary<ushort, byte[]>> from)
        {
            return from.ToDictionary(b => b.Key, b => b.Value.ToDictionary(t => t.Key, t => (byte[])t.Value.Clone()));
        }

        static byte[] Hex(string s)
        {
            return Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(i * 2, 2), 16)).ToArray();
        }

        Dictionary<ushort, byte[]> CurrentBlock
        {
            get { return Current[BlockOf[CurrentInterface]]; }
        }

        #region Framing
        static int ReadByte()
        {
            return Input.ReadByte();
        }

        /// <summary>
        /// One request: test port 0x01 with a 1-byte size (0x81 with a 4-byte size in extended
        /// mode), bootloader 0x01 with a 2-byte size; the size counts what follows it. A frame
        /// whose checksum does not add up is returned empty.
        /// </summary>
        byte[] ReadFrame()
        {
            int header = ReadByte();
            if (header < 0)
            {
                return null;
            }
            List<byte> frame = new List<byte> { (byte)header };
            int sizeBytes = Boot ? 2 : (header == 0x81 ? 4 : 1);
            if (header != 0x01 && header != 0x81)
            {
                return new byte[0];
            }
            int size = 0;
            for (int i = 0; i < sizeBytes; i++)
            {
                int b = ReadByte();
                if (b < 0)
                {
                    return null;
                }
                frame.Add((byte)b);
                size = size << 8 | b;
            }
            for (int i = 0; i < size; i++)
            {
                int b = ReadByte();
                if (b < 0)
                {
                    return null;
                }
                frame.Add((byte)b);
            }
            if (frame.Aggregate(0, (sum, b) => sum + b) % 256 != 0)
            {
                return new byte[0];
            }
            return frame.ToArray();
        }

        /// <summary>
        /// A reply frame: 0x02 and a 1-byte size (0x82 and a 4-byte size in extended mode;
        /// 0x02 and a 2-byte size in the bootloader), the payload from offset 2, a checksum.
        /// </summary>
        byte[] Reply(IEnumerable<byte> payload)
        {
            List<byte> data = payload.ToList();
            int size = data.Count + 1;
            List<byte> frame = new List<byte>();
            if (Boot)
            {
                frame.AddRange(new byte[] { 0x02, (byte)(size >> 8), (byte)size });
            }
            else if (Extended)
            {
                frame.AddRange(new byte[] { 0x82, (byte)(size >> 24), (byte)(size >> 16), (byte)(size >> 8), (byte)size });
            }
            else
            {
                frame.AddRange(new byte[] { 0x02, (byte)size });
            }
            frame.AddRange(data);
            frame.Add((byte)(0x100 - frame.Aggregate(0, (sum, b) => sum + b) % 256));
            return frame.ToArray();
        }

        static byte[] Single(byte b)
        {
            return new byte[] { b };
        }

        static byte[] Word(uint value, int bytes)
        {
            return Enumerable.Range(0, bytes).Select(i => (byte)(value >> (8 * (bytes - 1 - i)))).ToArray();
        }

        static byte[] Text(string s, int length)
        {
            return Encoding.ASCII.GetBytes(s.PadRight(length, '\0').Substring(0, length));
        }
        #endregion

        byte[] Answer(byte[] frame)
        {
            if (frame.Length == 0)
            {
                return Single(NAK);
            }
            if (Boot)
            {
                return AnswerBoot(frame[3], frame.Skip(4).Take(frame.Length - 5).ToArray());
            }
            int start = frame[0] == 0x81 ? 5 : 2;
            if (frame.Length < start + 3)
            {
                return Single(NAK);
            }
            ushort command = (ushort)(frame[start] << 8 | frame[start + 1]);
            byte[] data = frame.Skip(start + 2).Take(frame.Length - start - 3).ToArray();
            return AnswerTestPort(command, data) ?? Single(NAK);
        }

        byte[] AnswerTestPort(ushort command, byte[] data)
        {
            byte arg = data.Length > 0 ? data[0] : (byte)0;
            switch (command)
            {
                case 0x011B:
                    return Reply(ReadVersion());
                case 0x0009:
                    Extended = arg == 1 && Type == 55;
                    return Single(ACK);
                case 0x0011:
                    return ReadConfig((ushort)(data[0] << 8 | data[1]));
                case 0x0010:
                    return WriteConfig((ushort)(data[0] << 8 | data[1]), data.Skip(2).ToArray());
                case 0x0146:
                    QueueBlockReads();
                    return Reply(new byte[] { 0x01, 0x46 }.Concat(BlockReads.Count > 0 ? BlockReads.Dequeue() : new byte[0]));
                case 0x0246:
                    return Reply(new byte[] { 0x02, 0x46 }.Concat(BlockReads.Count > 0 ? BlockReads.Dequeue() : new byte[0]));
                case 0x0346:
                    return Reply(Interfaces.SelectMany(i => new byte[] { (byte)(i >> 8), (byte)i, 1 }));
                case 0x0242:
                    return Reply(Interfaces.SelectMany(i => new byte[] { (byte)i, BlockOf[i] }));
                case 0x0012:
                    User = Copy(Current);
                    return Single(ACK);
                case 0x0015:
                    Factory = Copy(Current);
                    return Single(ACK);
                case 0x0018:
                    Current = Copy(arg == 2 ? Factory : Defaults);
                    if (arg == 1)
                    {
                        User = Copy(Defaults);
                    }
                    return Single(ACK);
                case 0x001A:
                    Extended = false;
                    Current = Copy(User);
                    return Single(ACK);
                case 0x0132:
                    return Reply(ReadMemory((uint)(data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]), data[5]));
                case 0x0240:
                    return Reply(Encoding.ASCII.GetBytes(arg == 2 ? "SN" + Type + "000123" : arg == 4 ? "MODEL-" + Type : arg == 6 ? "BRD" + Type + "0456" : "HW" + Type));
                case 0x002C:
                    return arg < Events.Length ? Reply(Events[arg].Take(3).Select(v => (byte)v).Concat(Word((uint)Events[arg][3], 4)).Concat(Word((uint)Events[arg][4], 2)).Concat(Word((uint)Events[arg][5], 2)).Concat(Single((byte)Events[arg][6]))) : Reply(Single(0));
                case 0x022C:
                    return arg < Events.Length ? Reply(Encoding.ASCII.GetBytes(string.Format("E{0:D2} module {1:X2} code {2:X2} at {3} hours", arg, Events[arg][1], Events[arg][2], Events[arg][5]))) : Single(BEL);
                case 0x0131:
                    if (arg == 0)
                    {
                        return Reply(Word((uint)Statistics.Count, 2));
                    }
                    int index = data[1] << 8 | data[2];
                    if (index >= Statistics.Count)
                    {
                        return Single(BEL);
                    }
                    KeyValuePair<byte, uint> stat = Statistics.ElementAt(index);
                    return Reply(Word((uint)Statistics.Count, 2).Concat(Word((uint)index, 2)).Concat(Word(stat.Key, 4)).Concat(Encoding.ASCII.GetBytes("Statistic " + stat.Key + " = " + stat.Value)).Concat(Single(0)));
                case 0x0031:
                    return Statistics.ContainsKey(arg) ? Reply(Word(Statistics[arg], 4)) : null;
                case 0x0270:
                    ushort word = data.Length >= 3 ? (ushort)(data[1] << 8 | data[2]) : (ushort)0;
                    if (arg == 1)
                    {
                        return Reply(Word(Features, 2).Concat(Word(0, 2)));
                    }
                    Features = (ushort)(arg == 0 ? Features | word : Features & ~word);
                    return Single(ACK);
                case 0x0008:
                    return Reply(Single((byte)ConfigMarker));
                case 0x0600:
                    S37Records++;
                    Console.Error.WriteLine("S37 record {0}", S37Records);
                    return Single(ACK);
                case 0x0047:
                    Boot = true;
                    Extended = false;
                    return Single(ACK);
            }
            return null;
        }

        IEnumerable<byte> ReadVersion()
        {
            return Word(Type, 2).Concat(Word(1, 2)).Concat(Word(0, 2))
                .Concat(Text(AppCode, 10)).Concat(Text("COMET01", 10))
                .Concat(Word(0x0102, 2)).Concat(Word(CurrentInterface, 2)).Concat(Word(0x00FF, 2))
                .Concat(Encoding.ASCII.GetBytes("0102")).Concat(Word(0x00000800, 4)).Concat(Word(CompileTimeAddress, 4))
                .Concat(Word(0xBEEF, 2)).Concat(Text(McfVersion, 5));
        }

        byte[] ReadConfig(ushort tag)
        {
            if (tag == 0x0001)
            {
                return Reply(Word(CurrentInterface, 2));
            }
            return CurrentBlock.ContainsKey(tag) ? Reply(CurrentBlock[tag]) : null;
        }

        byte[] WriteConfig(ushort tag, byte[] value)
        {
            if (tag == 0x0001)
            {
                ushort inf = (ushort)(value.Length == 1 ? value[0] : value[0] << 8 | value[1]);
                if (!Interfaces.Contains(inf))
                {
                    return null;
                }
                CurrentInterface = inf;
                return Single(ACK);
            }
            if (tag >= 0x7FF0 && tag != 0x7FF8)
            {
                // Configuration file control items: 7FFB and 7FFC select an interface and restore
                // its block from the master defaults or the factory settings; 7FFD saves the
                // current interface's block to user, 7FFE commits it to factory, 7FFF to both.
                ushort inf = value.Length > 0 ? value[value.Length - 1] : (ushort)0;
                if ((tag == 0x7FFB || tag == 0x7FFC) && Interfaces.Contains(inf))
                {
                    CurrentInterface = inf;
                    Current[BlockOf[inf]] = Copy(tag == 0x7FFB ? Defaults : Factory)[BlockOf[inf]];
                }
                if (tag == 0x7FFD || tag == 0x7FFF)
                {
                    User[BlockOf[CurrentInterface]] = Copy(Current)[BlockOf[CurrentInterface]];
                }
                if (tag == 0x7FFE || tag == 0x7FFF)
                {
                    Factory[BlockOf[CurrentInterface]] = Copy(Current)[BlockOf[CurrentInterface]];
                }
                return Single(ACK);
            }
            if (!CurrentBlock.ContainsKey(tag) && tag != 0x7FF8)
            {
                return null;
            }
            CurrentBlock[tag] = value;
            ConfigMarker = 'S';
            return Single(ACK);
        }

        /// <summary>
        /// The current block's tags in block bytes (id, a length byte for values over one byte,
        /// the value), 32 bytes a read.
        /// </summary>
        void QueueBlockReads()
        {
            BlockReads.Clear();
            List<byte> bytes = new List<byte>();
            foreach (KeyValuePair<ushort, byte[]> tag in CurrentBlock)
            {
                byte[] value = tag.Key == 0x0001 ? Word(CurrentInterface, 2) : tag.Value;
                bytes.AddRange(Word((uint)(value.Length > 1 ? tag.Key | 0x8000 : tag.Key), 2));
                if (value.Length > 1)
                {
                    bytes.Add((byte)value.Length);
                }
                bytes.AddRange(value);
            }
            for (int i = 0; i < bytes.Count; i += 32)
            {
                BlockReads.Enqueue(bytes.Skip(i).Take(32).ToArray());
            }
        }

        /// <summary>
        /// The compile-time string; all other memory (the ULE area among it) reads erased.
        /// </summary>
        byte[] ReadMemory(uint address, byte length)
        {
            byte[] compile = Encoding.ASCII.GetBytes("Compiled Dec 13 2026 12:00:00 stand-in firmware\0");
            return Enumerable.Range(0, length).Select(i =>
            {
                long offset = (long)address + i - CompileTimeAddress;
                return offset >= 0 && offset < compile.Length ? compile[offset] : (byte)0xFF;
            }).ToArray();
        }

        byte[] AnswerBoot(byte command, byte[] data)
        {
            switch (command)
            {
                case 3:
                    // Manufacturer, device, boot block, block count, interface version, mode,
                    // firmware id, maximum message size, start addresses, end address, block types.
                    return Reply(new byte[] { 0x15, (byte)Type, 0, 3, 1, 0 }.Concat(Text(AppCode, 8)).Concat(Word(0x0100, 2))
                        .Concat(Word(0x00000000, 4)).Concat(Word(0x00004000, 4)).Concat(Word(0x00040000, 4)).Concat(Word(0x00050000, 4))
                        .Concat(Encoding.ASCII.GetBytes("BPC")));
                case 2:
                    Boot = false;
                    Console.Error.WriteLine("Reset: {0} blocks erased, {1} pages programmed", ErasedBlocks.Count, ProgrammedPages.Count);
                    return Single(ACK);
                case 7:
                    ErasedBlocks.Add(data[0]);
                    return Single(ACK);
                case 11:
                    ProgrammedPages.Add((uint)(data[2] << 24 | data[3] << 16 | data[4] << 8 | data[5]));
                    Console.Error.WriteLine("Programmed page {0}", ProgrammedPages.Count);
                    return Single(ACK);
            }
            return command >= 20 && command <= 34 ? Single(ACK) : Single(NAK);
        }
    }
}
