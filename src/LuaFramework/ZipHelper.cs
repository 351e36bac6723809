using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace LuaFramework {
    /// <summary>
    /// One unpacked entry: its target path and bytes.
    /// </summary>
    public class ZipFileInfo {
        public string fileName;
        public byte[] data;
    }

    public class ZipHelper {
        /// <summary>
        /// Reads every file entry of the zip into memory, with its path under outPath, and makes
        /// the folders for the entries that lie inside outPath.
        /// </summary>
        public static List<ZipFileInfo> UnZipResFile(string zipFilePath, string outPath) {
            List<ZipFileInfo> list = new List<ZipFileInfo>();
            string root = Path.GetFullPath(outPath);
            using (ZipFile zip = new ZipFile(zipFilePath)) {
                foreach (ZipEntry entry in zip) {
                    if (!entry.IsFile) continue;
                    ZipFileInfo info = new ZipFileInfo();
                    info.fileName = Path.Combine(outPath, entry.Name);
                    using (Stream s = zip.GetInputStream(entry))
                    using (MemoryStream ms = new MemoryStream()) {
                        s.CopyTo(ms);
                        info.data = ms.ToArray();
                    }
                    string dir = Path.GetDirectoryName(Path.GetFullPath(info.fileName));
                    if ((dir + "/").StartsWith(root.TrimEnd('/') + "/")) {
                        Directory.CreateDirectory(dir);
                    }
                    list.Add(info);
                }
            }
            return list;
        }
    }
}
