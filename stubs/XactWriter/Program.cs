// Stands in for Microsoft's XACT tool, which runs on Windows only. That tool builds an XACT project into
// three binary files: global settings (.xgs), a wave bank (.xwb) and a sound bank (.xsb). MonoGame's
// AudioEngine, WaveBank and SoundBank read them. This writer makes the same three files from a plain cue
// list. No sound art ships, so every cue gets its own short silent wave (placeholder art).
//
// Usage: dotnet XactWriter.dll <cuelist> <outdir>
// Writes <outdir>/AcidRain.xgs, AcidRain.xwb (in-memory bank "Wave Bank") and AcidRain.xsb.
//
// Cue list: one cue a line, "name category loop|once"; text after '#' is a comment. A "loop" cue plays
// until it is stopped, a "once" cue plays once. The categories are "Global" and "Default" and then every
// other category the list names, in the order they first appear.
//
// All numbers are little-endian. The layouts are the ones MonoGame 3.8.3 reads.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace XactWriter
{
    /// <summary>
    /// One line of the cue list.
    /// </summary>
    class CueEntry
    {
        public string Name;
        public string Category;
        public bool Loop;
    }

    /// <summary>
    /// Reads the cue list and writes the three XACT files.
    /// </summary>
    static class Program
    {
        #region Fields
        const string FileStem = "AcidRain";
        const string WaveBankName = "Wave Bank";
        const string SoundBankName = "Sound Bank";

        // The placeholder wave: a quarter second of silence, mono, 16-bit PCM.
        const int SampleRate = 22050;
        const int Channels = 1;
        const int SampleCount = SampleRate / 4;
        const int BlockAlign = Channels * 2;

        const ushort ToolVersion = 46;
        const byte PlatformWindows = 1;

        // A volume code of 0xB4 is about 0 dB (full volume).
        const byte FullVolume = 0xB4;

        const uint NoOffset = 0xFFFFFFFF;
        #endregion

        #region Main
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: dotnet XactWriter.dll <cuelist> <outdir>");
                return 2;
            }

            List<CueEntry> cues;
            try
            {
                cues = ReadCueList(args[0]);
            }
            catch (FormatException e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            List<string> categories = new List<string> { "Global", "Default" };
            foreach (CueEntry cue in cues)
                if (!categories.Contains(cue.Category))
                    categories.Add(cue.Category);

            Directory.CreateDirectory(args[1]);
            File.WriteAllBytes(Path.Combine(args[1], FileStem + ".xgs"), BuildGlobalSettings(categories));
            File.WriteAllBytes(Path.Combine(args[1], FileStem + ".xwb"), BuildWaveBank(cues.Count));
            File.WriteAllBytes(Path.Combine(args[1], FileStem + ".xsb"), BuildSoundBank(cues, categories));

            Console.WriteLine("XactWriter: {0} cues, {1} categories -> {2}", cues.Count, categories.Count,
                Path.Combine(args[1], FileStem + ".{xgs,xwb,xsb}"));
            return 0;
        }

        /// <summary>
        /// Reads "name category loop|once" lines. Names are case-sensitive and must be unique.
        /// </summary>
        static List<CueEntry> ReadCueList(string path)
        {
            List<CueEntry> cues = new List<CueEntry>();
            HashSet<string> names = new HashSet<string>(StringComparer.Ordinal);
            string[] lines = File.ReadAllLines(path);

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                int hash = line.IndexOf('#');
                if (hash >= 0)
                    line = line.Substring(0, hash);

                string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0)
                    continue;

                string where = path + "(" + (i + 1) + "): error: ";
                if (fields.Length != 3)
                    throw new FormatException(where + "expected \"name category loop|once\"");
                if (fields[2] != "loop" && fields[2] != "once")
                    throw new FormatException(where + "the third field must be loop or once");
                foreach (string field in fields)
                    foreach (char c in field)
                        if (c < 0x21 || c > 0x7E)
                            throw new FormatException(where + "names must be printable ASCII");
                if (!names.Add(fields[0]))
                    throw new FormatException(where + "cue " + fields[0] + " is listed twice");

                cues.Add(new CueEntry { Name = fields[0], Category = fields[1], Loop = fields[2] == "loop" });
            }

            if (cues.Count == 0)
                throw new FormatException(path + ": error: no cues");
            if (cues.Count > ushort.MaxValue)
                throw new FormatException(path + ": error: too many cues");
            return cues;
        }
        #endregion

        #region Global settings (.xgs)
        /// <summary>
        /// Header (77 bytes), category records (10 bytes each), variable records (13 bytes each), then
        /// the category names and the variable names, NUL-terminated. No RPC curves, no DSP presets.
        /// </summary>
        static byte[] BuildGlobalSettings(List<string> categories)
        {
            // Cue.Apply3D sets these two cue-instance variables (flags: 0x01 public, 0x04 per cue instance).
            string[] varNames = { "Distance", "OrientationAngle" };
            float[,] varRanges = { { 0f, 0f, float.MaxValue }, { 0f, -180f, 180f } };
            const byte varFlags = 0x01 | 0x04;

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);

            w.Write(Encoding.ASCII.GetBytes("XGSF"));
            w.Write(ToolVersion);
            w.Write((ushort)42);                    // format version
            w.Write((ushort)0);                     // crc (MonoGame does not check it)
            w.Write(0L);                            // last modified
            w.Write(PlatformWindows);
            w.Write((ushort)categories.Count);
            w.Write((ushort)varNames.Length);
            w.Write((ushort)0);
            w.Write((ushort)0);
            w.Write((ushort)0);                     // RPC curves
            w.Write((ushort)0);                     // DSP presets
            w.Write((ushort)0);                     // DSP parameters
            long offsetTable = stream.Position;     // @33: eleven offsets
            for (int i = 0; i < 11; i++)
                w.Write(NoOffset);

            uint categoriesOffset = (uint)stream.Position;
            for (int i = 0; i < categories.Count; i++)
            {
                w.Write((byte)0xFF);                // max instances: no limit
                w.Write((ushort)0);                 // fade in, ms
                w.Write((ushort)0);                 // fade out, ms
                w.Write((byte)0);                   // crossfade type and max-instance behaviour
                w.Write((ushort)(i == 0 ? 0xFFFF : 0)); // parent: Global is the root of the others
                w.Write(FullVolume);
                w.Write((byte)(categories[i] == "Music" ? 0x03 : 0x02)); // 0x01 background music, 0x02 public
            }

            uint variablesOffset = (uint)stream.Position;
            for (int i = 0; i < varNames.Length; i++)
            {
                w.Write(varFlags);
                w.Write(varRanges[i, 0]);           // initial
                w.Write(varRanges[i, 1]);           // min
                w.Write(varRanges[i, 2]);           // max
            }

            uint categoryNamesOffset = (uint)stream.Position;
            foreach (string name in categories)
                WriteNulTerminated(w, name);

            uint variableNamesOffset = (uint)stream.Position;
            foreach (string name in varNames)
                WriteNulTerminated(w, name);

            stream.Position = offsetTable;          // @33
            w.Write(categoriesOffset);
            w.Write(variablesOffset);
            stream.Position = offsetTable + 24;     // @57
            w.Write(categoryNamesOffset);
            w.Write(variableNamesOffset);

            return stream.ToArray();
        }
        #endregion

        #region Wave bank (.xwb)
        /// <summary>
        /// Header (52 bytes), bank data (96 bytes), entry metadata (24 bytes each), empty seek-table and
        /// name segments, then the wave data. An in-memory bank: MonoGame decodes every wave when the bank
        /// is loaded. Wave i is the placeholder for cue i.
        /// </summary>
        static byte[] BuildWaveBank(int waveCount)
        {
            const int alignment = 4;
            const int waveLength = SampleCount * BlockAlign;
            // Format bits: 0-1 codec (0 = PCM), 2-4 channels, 5-22 sample rate, 23-30 block align,
            // 31 = 16-bit samples.
            uint format = (uint)Channels << 2 | (uint)SampleRate << 5 | (uint)BlockAlign << 23 | 1u << 31;

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);

            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46);                            // version
            w.Write(44);                            // header version
            long segmentTable = stream.Position;    // bank data, entry metadata, seek tables, names, wave data
            for (int i = 0; i < 10; i++)
                w.Write(0);

            int bankDataOffset = (int)stream.Position;
            w.Write(0);                             // flags: in-memory, no names, no seek tables
            w.Write(waveCount);
            WritePadded(w, WaveBankName, 64);
            w.Write(24);                            // entry metadata element size
            w.Write(64);                            // entry name element size
            w.Write(alignment);
            w.Write(0);                             // compact format (unused)
            w.Write(0L);                            // build time
            int bankDataLength = (int)stream.Position - bankDataOffset;

            int metadataOffset = (int)stream.Position;
            int waveDataOffset = Align(metadataOffset + waveCount * 24, alignment);
            int waveStride = Align(waveLength, alignment);
            for (int i = 0; i < waveCount; i++)
            {
                w.Write(SampleCount << 4);          // flags (bits 0-3) and duration in samples
                w.Write(format);
                w.Write(i * waveStride);            // offset into the wave data
                w.Write(waveLength);
                w.Write(0);                         // loop start
                w.Write(0);                         // loop length
            }
            int metadataLength = (int)stream.Position - metadataOffset;

            // Silence: the wave data is all zero samples.
            int waveDataLength = waveCount * waveStride;
            stream.SetLength(waveDataOffset + waveDataLength);

            stream.Position = segmentTable;
            w.Write(bankDataOffset);
            w.Write(bankDataLength);
            w.Write(metadataOffset);
            w.Write(metadataLength);
            w.Write(waveDataOffset);                // seek tables: none
            w.Write(0);
            w.Write(waveDataOffset);                // entry names: none
            w.Write(0);
            w.Write(waveDataOffset);
            w.Write(waveDataLength);

            return stream.ToArray();
        }
        #endregion

        #region Sound bank (.xsb)
        /// <summary>
        /// Header (74 bytes), the sound bank name (64), the wave bank name (64), one simple cue (5 bytes)
        /// per cue, the cue names, then the sounds. A "once" cue has a simple sound (12 bytes), which plays
        /// its wave once. A "loop" cue has a complex sound with one clip whose play-wave event loops
        /// forever (loop count 255).
        /// </summary>
        static byte[] BuildSoundBank(List<CueEntry> cues, List<string> categories)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);

            int cueNamesLength = 0;
            foreach (CueEntry cue in cues)
                cueNamesLength += cue.Name.Length + 1;
            if (cueNamesLength > ushort.MaxValue)
                throw new FormatException("the cue names are too long for one sound bank");

            w.Write(Encoding.ASCII.GetBytes("SDBK"));
            w.Write(ToolVersion);
            w.Write((ushort)43);                    // format version
            w.Write((ushort)0);                     // crc (MonoGame does not check it)
            w.Write(0L);                            // last modified
            w.Write(PlatformWindows);
            w.Write((ushort)cues.Count);            // simple cues
            w.Write((ushort)0);                     // complex cues
            w.Write((ushort)0);
            w.Write((ushort)cues.Count);            // total cues
            w.Write((byte)1);                       // wave banks
            w.Write((ushort)cues.Count);            // sounds
            w.Write((ushort)cueNamesLength);
            w.Write((ushort)0);
            long offsetTable = stream.Position;     // @34: ten offsets
            for (int i = 0; i < 10; i++)
                w.Write(NoOffset);

            WritePadded(w, SoundBankName, 64);      // @74

            uint waveBankNamesOffset = (uint)stream.Position;
            WritePadded(w, WaveBankName, 64);

            uint simpleCuesOffset = (uint)stream.Position;
            for (int i = 0; i < cues.Count; i++)
            {
                w.Write((byte)0x04);                // flags
                w.Write(0u);                        // offset of the sound, filled in below
            }

            uint cueNamesOffset = (uint)stream.Position;
            foreach (CueEntry cue in cues)
                WriteNulTerminated(w, cue.Name);

            uint soundsOffset = (uint)stream.Position;
            uint[] soundOffsets = new uint[cues.Count];
            for (int i = 0; i < cues.Count; i++)
            {
                soundOffsets[i] = (uint)stream.Position;
                ushort track = (ushort)i;
                ushort category = (ushort)categories.IndexOf(cues[i].Category);

                w.Write((byte)(cues[i].Loop ? 0x01 : 0x00)); // bit 0: complex sound
                w.Write(category);
                w.Write(FullVolume);
                w.Write((short)0);                  // pitch
                w.Write((byte)0);                   // priority
                w.Write((ushort)0);                 // filter

                if (!cues[i].Loop)
                {
                    w.Write(track);
                    w.Write((byte)0);               // wave bank index
                    continue;
                }

                w.Write((byte)1);                   // one clip
                w.Write(FullVolume);
                w.Write((uint)stream.Position + 8); // its event list follows the clip
                w.Write((ushort)0);                 // filter Q and flags: no filter
                w.Write((ushort)0);                 // filter frequency

                w.Write((byte)1);                   // one event
                w.Write(1u);                        // type 1 (play wave) at 0 ms
                w.Write((ushort)0);                 // random offset
                w.Write((byte)0);
                w.Write((byte)0);                   // flags
                w.Write(track);
                w.Write((byte)0);                   // wave bank index
                w.Write((byte)255);                 // loop count: forever
                w.Write((ushort)0);                 // pan angle
                w.Write((ushort)0);                 // pan arc
            }

            stream.Position = simpleCuesOffset;
            for (int i = 0; i < cues.Count; i++)
            {
                stream.Position += 1;
                w.Write(soundOffsets[i]);
            }

            stream.Position = offsetTable;          // @34
            w.Write(simpleCuesOffset);
            w.Write(NoOffset);                      // complex cues
            w.Write(cueNamesOffset);
            w.Write(NoOffset);
            w.Write(NoOffset);                      // variation tables
            w.Write(NoOffset);
            w.Write(waveBankNamesOffset);
            w.Write(NoOffset);                      // cue-name hash table
            w.Write(NoOffset);                      // cue-name hash values
            w.Write(soundsOffset);

            return stream.ToArray();
        }
        #endregion

        #region Helpers
        static void WriteNulTerminated(BinaryWriter w, string text)
        {
            w.Write(Encoding.ASCII.GetBytes(text));
            w.Write((byte)0);
        }

        static void WritePadded(BinaryWriter w, string text, int length)
        {
            byte[] bytes = new byte[length];
            Encoding.ASCII.GetBytes(text, 0, text.Length, bytes, 0);
            w.Write(bytes);
        }

        static int Align(int value, int alignment)
        {
            return (value + alignment - 1) / alignment * alignment;
        }
        #endregion
    }
}
