/*
 * Tests the binary reader over a byte buffer, the byte-order helpers, the pipe-separated language
 * table and resource list, and the JSON settings and message lookups in ClientSettings. Each step
 * feeds a fixed input and checks the exact value that comes back, so the expected values pin down
 * the parsing rules: which fields are kept, which lines are skipped, and which entry wins on a
 * duplicate or a fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bases;
using LuaFramework;
using UnityEngine;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>The big-endian reader, byte order, language table, resource lists and settings.</summary>
    public class DataTests
    {
        [Fact]
        public void BigEndianReaderAndByteOrder()
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0, 0, 1, 2, 0xFF, 0xFE, 0, 0, 0, 0, 0, 0, 1, 0, 0x80, 0, 0, 0, 0x3F, 0xC0, 0, 0, 0, 3 });
            ms.Write(System.Text.Encoding.UTF8.GetBytes("abc"));
            var data = new DataBuffer(ms.ToArray());
            // The reads consume the buffer in order with no seeking, so each expected value
            // depends on the reads before it; ReadString ends on the UTF-8 text appended after the
            // numbers.
            Assert.Equal(258, data.reader.ReadInt32());
            Assert.Equal(-2, data.reader.ReadInt16());
            Assert.Equal(256L, data.reader.ReadInt64());
            Assert.Equal(0x80000000u, data.reader.ReadUInt32());
            Assert.Equal(1.5f, data.reader.ReadFloat());
            Assert.Equal("abc", data.reader.ReadString());
            data.Close();
            // A second Close is allowed and leaves the reader null.
            data.Close();
            Assert.Null(data.reader);

            // On these values GetBigEndian reverses the byte order, so applying it twice, as with
            // -2.5, returns the input; GetLittleEndian leaves 7 as it is.
            Assert.Equal(0x04030201, Converter.GetBigEndian(0x01020304));
            Assert.Equal((ushort)0x0201, Converter.GetBigEndian((ushort)0x0102));
            Assert.Equal(0x0807060504030201L, Converter.GetBigEndian(0x0102030405060708L));
            Assert.Equal(BitConverter.ToSingle(new byte[] { 0x3F, 0xC0, 0, 0 }), Converter.GetBigEndian(1.5f));
            Assert.Equal(-2.5, Converter.GetBigEndian(Converter.GetBigEndian(-2.5)));
            Assert.Equal(7, Converter.GetLittleEndian(7));
        }

        [Fact]
        public void LanguageTableAndResourceLists()
        {
            // Each line is key|value; a third field is ignored and an empty line is skipped.
            LangManager.Init(new[] { "hello|Hello|extra", "", "bye|Bye" });
            Assert.Equal("Hello", LangManager.getLang("hello"));
            Assert.Equal(string.Empty, LangManager.getLang("nothing"));
            // A line with no separator is skipped, and a later Init replaces the value of an
            // existing key.
            LangManager.Init(new[] { "broken", "bye|Later" });
            Assert.Equal("Later", LangManager.getLang("bye"));

            // A unique name keeps concurrent runs from sharing the file.
            string file = Path.Combine(Path.GetTempPath(), "zworld-files-" + Guid.NewGuid().ToString("N") + ".txt");
            // Blank and two-field lines are dropped, and a fourth field is not saved; the later
            // a.unity3d entry replaces the first, but the key keeps its first position.
            File.WriteAllLines(file, new[] { "a.unity3d|m1|10", "", "short|m2", "lua/Main.lua|m3|20|more", "a.unity3d|m4|30" });
            Dictionary<string, UpdateResInfo> list = UpdateResInfo.GetAllResInfoDict(file);
            Assert.Equal(new[] { "a.unity3d", "lua/Main.lua" }, list.Keys);
            UpdateResInfo.SavePath(file, list);
            Assert.Equal(new[] { "a.unity3d|m4|30", "lua/Main.lua|m3|20" }, File.ReadAllLines(file));
            File.Delete(file);
        }

        [Fact]
        public void SettingsAndLanguageLookup()
        {
            World.Fresh();
            ClientSettings.WriteLocalSettings("{\"ip\": \"http://127.0.0.1:18080\"}");
            // With no socket type in the local settings, "1" comes back; a missing key such as cdn
            // reads as empty.
            Assert.Equal("1", ClientSettings.GetSocketType());
            Assert.Equal("http://127.0.0.1:18080", ClientSettings.GetValue("ip"));
            Assert.Equal(string.Empty, ClientSettings.GetValue("cdn"));
            // Empty settings text leaves every key empty; a numeric value comes back as its
            // string, 7 as "7".
            ClientSettings.WriteSettings(string.Empty);
            Assert.Equal(string.Empty, ClientSettings.GetKey("ResVersion"));
            ClientSettings.WriteSettings("{\"ResVersion\": 7}");
            Assert.Equal("7", ClientSettings.GetKey("ResVersion"));

            PlayerPrefs.SetString("Language", "fr");
            // With Language set to fr, SURE resolves to its fr text; CANCEL has no fr, so its en
            // text is used; an unknown key gives the default.
            ClientSettings.WriteLangSetttings("{\"SURE\": {\"en\": \"OK\", \"fr\": \"D'accord\"}, \"CANCEL\": {\"en\": \"Cancel\"}}");
            Assert.Equal("D'accord", ClientSettings.getMessageByLang("SURE", "x"));
            Assert.Equal("Cancel", ClientSettings.getMessageByLang("CANCEL", "x"));
            Assert.Equal("x", ClientSettings.getMessageByLang("NONE", "x"));
            // Text that is not JSON leaves the previous table in place.
            ClientSettings.WriteLangSetttings("not json");
            Assert.Equal("Cancel", ClientSettings.getMessageByLang("CANCEL", "x"));

            // The flat form maps a key straight to its text; a non-string value such as 3 yields
            // the default, and the one-argument lookup defaults to empty.
            ClientSettings.WriteLangSetttings2("{\"SURE\": \"Yes\", \"CANCEL\": 3}");
            Assert.Equal("Yes", ClientSettings.getMessageByLang("SURE", "x"));
            Assert.Equal("x", ClientSettings.getMessageByLang("CANCEL", "x"));
            Assert.Equal(string.Empty, ClientSettings.getMessageByLang("NONE"));
        }
    }
}
