/*
 * Packs a folder tree into one byte array and rebuilds a folder from such bytes. GetFilesData
 * walks the folder recursively into DirFS and FileFS objects and serializes the root with
 * DataContractSerializer. PutFilesData deserializes the bytes, empties or creates the target
 * folder, then hands the tree to PutDir to write it back. Folders with no files anywhere beneath
 * them are dropped when packing, so they are not recreated.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace MiProfiles
{
    internal class IconFilesHelper
    {
        /// <summary>
        /// The KnownType attributes let the serializer write and read DirFS and FileFS entries held
        /// in Children, which is typed as the abstract base.
        /// </summary>
        [DataContract(Name = "IO", Namespace = "http://www.vendor.example")]
        [KnownType(typeof(DirFS))]
        [KnownType(typeof(FileFS))]
        private abstract class FS 
        {
            [DataMember(Name = "Name")]
            public string Name {get;set;}

            public FS(string name)
            {
                Name = name;
            }
        }

        [DataContract(Name = "Dir", Namespace = "http://www.vendor.example")]
        private class DirFS : FS
        {
            [DataMember(Name = "Children")]
            public List<FS> Children { get; set; }

            public DirFS(string name, List<FS> children) : base(name)
            {
                this.Children = children;
            }

        }

        [DataContract(Name = "File", Namespace = "http://www.vendor.example")]
        private class FileFS : FS
        {
            [DataMember(Name = "Content")]
            public byte[] Content { get; set; }
            
            public FileFS(string name, byte[] content) : base(name) 
            {
                Content = content;
            }
        }

        internal static byte[] GetFilesData(string path)
        {
            // GetDir returns null when the folder holds no files at any depth, and the serializer
            // then writes a null root.
            DirFS root = GetDir(new DirectoryInfo(path));
            DataContractSerializer serializer = new DataContractSerializer(typeof(DirFS));
            using (MemoryStream mem = new MemoryStream())
            {
                serializer.WriteObject(mem, root);
                return mem.ToArray();
            }
        }

        internal static void PutFilesData(string path, byte[] data)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            // The data is read before anything is removed, so data that cannot be read leaves the
            // folder as it was.
            DirFS tree;
            using (MemoryStream mem = new MemoryStream(data))
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(DirFS));
                tree = (DirFS)serializer.ReadObject(mem);
            }
            // Only the folder's contents are removed, with subfolders deleted recursively, so the
            // folder itself keeps its place.
            if (dir.Exists)
            {
                foreach(FileInfo file in dir.GetFiles())
                {
                    file.Delete();
                }
                foreach (DirectoryInfo subdir in dir.GetDirectories())
                {
                    subdir.Delete(true);
                }
            }
            else
            {
                dir.Create();
            }
            // A null tree comes from packing a folder with nothing in it, and leaves the target
            // folder empty.
            if (tree != null)
            {
                // The root entry's own Name is not used; its children are written straight into
                // the target folder.
                PutDir(dir, tree);
            }
        }

        private static void PutDir(DirectoryInfo di, DirFS dir)
        {
            if (!di.Exists)
            {
                di.Create();
            }
            foreach (FS child in dir.Children)
            {
                // Null entries and names that are empty, "." or "..", or that hold an invalid file
                // name character are skipped. Path separators are among those characters, so each
                // written entry lands directly inside di.
                if (child == null || !IsEntryName(child.Name))
                {
                    continue;
                }
                string path = Path.Combine(di.FullName, child.Name);
                if (child is DirFS)
                {
                    PutDir(new DirectoryInfo(path), child as DirFS);
                }
                else if(child is FileFS)
                {
                    using (MemoryStream mem = new MemoryStream((child as FileFS).Content))
                    {
                        // FileMode.Create overwrites any file already at that path.
                        using (FileStream stream = new FileStream(path, FileMode.Create))
                        {
                            mem.WriteTo(stream);
                        }
                    }
                }
            }
        }

        private static bool IsEntryName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name != "."
                && name != ".."
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        private static DirFS GetDir(DirectoryInfo dir)
        {
            List<FS> children = new List<FS>();
            foreach (DirectoryInfo subdir in dir.GetDirectories())
            {
                DirFS res = GetDir(subdir);
                if (res != null)
                {
                    children.Add(res);
                }
            }
            foreach (FileInfo file in dir.GetFiles())
            {
                children.Add(new FileFS(file.Name, File.ReadAllBytes(file.FullName)));
            }
            // Folders with no kept children return null and are left out by the caller, so a
            // folder holding only an empty subfolder is dropped as well.
            if (children.Count > 0)
            {
                return new DirFS(dir.Name, children);
            }
            return null;
        }
    }
}
