// A plain stand-in for Android's Java bindings (Java.Lang, Java.IO, Java.Util, Java.Text), not Android.
using System;
using System.IO.Compression;

namespace Java.Lang
{
    /// <summary>Base of every Java peer type.</summary>
    public class Object : IDisposable
    {
        /// <summary>
        /// Does nothing in this stub, while in Xamarin.Android, Dispose releases the Java peer's
        /// reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Exception : System.Exception
    {
        public Exception(string detailMessage) : base(detailMessage)
        {
        }
    }

    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException(string detailMessage) : base(detailMessage)
        {
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.Path, child))
        {
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        /// <summary>
        /// A directory that cannot be created throws here, while Java's mkdirs returns false.
        /// </summary>
        public bool Mkdirs()
        {
            if (System.IO.Directory.Exists(Path))
            {
                return false;
            }
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date(long milliseconds)
        {
            Time = milliseconds;
        }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; }
    }

    public class TimeZone : Java.Lang.Object
    {
        private TimeZone(string id)
        {
            ID = id;
        }

        public string ID { get; }

        /// <summary>
        /// Any ID is kept as given here, while Java gives the GMT zone for an ID it does not know.
        /// </summary>
        public static TimeZone GetTimeZone(string id) => new TimeZone(id);
    }
}

namespace Java.Text
{
    public class DateFormat : Java.Lang.Object
    {
        public static DateFormat Instance { get; } = new DateFormat();

        public Java.Util.TimeZone TimeZone { get; set; }
    }
}

namespace Java.Util.Zip
{
    /// <summary>Reads a zip file's entries (the package file).</summary>
    public class ZipFile : Java.Lang.Object
    {
        private readonly string m_name;

        public ZipFile(string name)
        {
            m_name = name;
            using (ZipFile.OpenRead(name))
            {
            }
        }

        private static ZipArchive OpenRead(string name) => System.IO.Compression.ZipFile.OpenRead(name);

        /// <summary>Nothing stays open between calls here: each read opens and closes the archive.</summary>
        public void Close()
        {
        }

        public ZipEntry GetEntry(string name)
        {
            using (ZipArchive archive = OpenRead(m_name))
            {
                ZipArchiveEntry entry = archive.GetEntry(name);
                return entry == null ? null : new ZipEntry(name, entry.LastWriteTime.ToUnixTimeMilliseconds());
            }
        }
    }

    public class ZipEntry : Java.Lang.Object
    {
        internal ZipEntry(string name, long time)
        {
            Name = name;
            Time = time;
        }

        public string Name { get; }

        /// <summary>The entry's modification time, milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; }
    }
}
