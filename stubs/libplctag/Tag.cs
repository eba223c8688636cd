// Stand-in for libplctag (namespaces libplctag, libplctag.DataTypes, libplctag.NativeImport): the
// members the Omron and Allen-Bradley drivers call. No native library and no network: the device
// is the in-memory Device below (tag memory per gateway/path): a tag exists once it was written and
// reads back what was written; a read of any other tag (the "@tags" and "@udt/<id>" lists too) is
// refused with ErrorNotFound. A gateway other than this machine (127.x, localhost, ::1) answers
// ErrorTimeout after the timeout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace libplctag
{
    public enum Status
    {
        Ok = 0,
        Pending = 1,
        ErrorBadParam = -7,
        ErrorNotFound = -19,
        ErrorOutOfBounds = -27,
        ErrorTimeout = -32,
    }

    public enum PlcType { ControlLogix, Plc5, Slc500, Micro800, MicroLogix, Omron }

    public enum Protocol { ab_eip }

    public class TagEventArgs : EventArgs
    {
        public Status Status { get; set; }
    }

    public class LibPlcTagException : Exception
    {
        public LibPlcTagException(Status status) : base(status.ToString()) { }
    }

    /// <summary>The in-memory PLCs: one tag table per gateway/path.</summary>
    internal static class Device
    {
        private static readonly Dictionary<string, Dictionary<string, byte[]>> plcs = new();

        public static bool IsReachable(string gateway)
        {
            if (string.IsNullOrEmpty(gateway)) return false;
            string g = gateway.Trim();
            return g.StartsWith("127.") || g == "localhost" || g == "::1";
        }

        public static Dictionary<string, byte[]> Plc(string gateway, string path)
        {
            lock (plcs)
            {
                string key = gateway.Trim() + "|" + (path ?? "");
                if (!plcs.TryGetValue(key, out var tags))
                    plcs[key] = tags = new Dictionary<string, byte[]>();
                return tags;
            }
        }
    }

    public class Tag : IDisposable
    {
        private byte[] buffer = Array.Empty<byte>();
        private Status status = Status.Pending;

        public string Name { get; set; }
        public string Gateway { get; set; }
        public string Path { get; set; }
        public PlcType? PlcType { get; set; }
        public Protocol? Protocol { get; set; }
        public int? ElementSize { get; set; }
        public int? ElementCount { get; set; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(5);
        public TimeSpan? AutoSyncReadInterval { get; set; }
        public TimeSpan? AutoSyncWriteInterval { get; set; }
        public bool? AllowPacking { get; set; }
        public bool? AllowFieldResize { get; set; }
        public bool? StringIsCounted { get; set; }
        public bool? StringIsFixedLength { get; set; }
        public bool? StringIsZeroTerminated { get; set; }
        public int? StringCountWordBytes { get; set; }
        public int? StringPadBytes { get; set; }
        public bool IsInitialized { get; private set; }

        public event EventHandler<TagEventArgs> ReadCompleted;
        public event EventHandler<TagEventArgs> WriteCompleted;

        public Status GetStatus() => status;
        public int GetSize() => buffer.Length;

        /// <summary>Connects to the device; throws when it does not answer.</summary>
        public void Initialize()
        {
            if (!Reach())
                throw new LibPlcTagException(status);
            IsInitialized = true;
            status = Status.Ok;
        }

        public void Read()
        {
            if (!IsInitialized) Initialize();
            if (Reach()) Transfer(true);
            ReadCompleted?.Invoke(this, new TagEventArgs { Status = status });
            if (status != Status.Ok) throw new LibPlcTagException(status);
        }

        /// <summary>
        /// ReadAsync runs Read synchronously and ignores the token. It also swallows
        /// LibPlcTagException, so a failed read completes normally here and callers must check
        /// GetStatus. libplctag's ReadAsync throws on a failed read.
        /// </summary>
        public Task ReadAsync(CancellationToken token = default)
        {
            try { Read(); } catch (LibPlcTagException) { }
            return Task.CompletedTask;
        }

        public void Write()
        {
            if (!IsInitialized) Initialize();
            if (Reach()) Transfer(false);
            WriteCompleted?.Invoke(this, new TagEventArgs { Status = status });
            if (status != Status.Ok) throw new LibPlcTagException(status);
        }

        /// <summary>
        /// WriteAsync likewise runs Write synchronously, ignores the token and hides a failed write
        /// behind a completed task, where libplctag would throw.
        /// </summary>
        public Task WriteAsync(CancellationToken token = default)
        {
            try { Write(); } catch (LibPlcTagException) { }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Abort is empty in this stub, whereas libplctag cancels the tag's pending operation.
        /// </summary>
        public void Abort() { }

        public void Dispose() { IsInitialized = false; }

        private bool Reach()
        {
            if (Device.IsReachable(Gateway))
                return true;
            Thread.Sleep(Timeout);
            status = Status.ErrorTimeout;
            return false;
        }

        private void Transfer(bool read)
        {
            if (string.IsNullOrEmpty(Name)) { status = Status.ErrorBadParam; return; }
            var plc = Device.Plc(Gateway, Path);
            lock (plc)
            {
                if (read)
                {
                    if (!plc.TryGetValue(Name, out byte[] stored))
                    {
                        status = Status.ErrorNotFound;
                        return;
                    }
                    buffer = (byte[])stored.Clone();
                }
                else
                    plc[Name] = (byte[])buffer.Clone();
            }
            status = Status.Ok;
        }

        private void Ensure(int size)
        {
            if (buffer.Length < size)
                Array.Resize(ref buffer, size);
        }

        private byte[] Get(int offset, int size)
        {
            if (offset < 0 || offset + size > buffer.Length)
                throw new LibPlcTagException(Status.ErrorOutOfBounds);
            return buffer.Skip(offset).Take(size).ToArray();
        }

        private void Set(int offset, byte[] bytes)
        {
            // Setters grow the buffer to fit any offset, so writing past the tag's current size
            // succeeds here, unlike libplctag, which reports ErrorOutOfBounds.
            Ensure(offset + bytes.Length);
            Array.Copy(bytes, 0, buffer, offset, bytes.Length);
        }

        public bool GetBit(int offset) => (Get(offset / 8, 1)[0] & (1 << (offset % 8))) != 0;
        public void SetBit(int offset, bool value)
        {
            Ensure(offset / 8 + 1);
            if (value) buffer[offset / 8] |= (byte)(1 << (offset % 8));
            else buffer[offset / 8] &= (byte)~(1 << (offset % 8));
        }

        public sbyte GetInt8(int offset) => (sbyte)Get(offset, 1)[0];
        public byte GetUInt8(int offset) => Get(offset, 1)[0];
        public short GetInt16(int offset) => BitConverter.ToInt16(Get(offset, 2), 0);
        public ushort GetUInt16(int offset) => BitConverter.ToUInt16(Get(offset, 2), 0);
        public int GetInt32(int offset) => BitConverter.ToInt32(Get(offset, 4), 0);
        public uint GetUInt32(int offset) => BitConverter.ToUInt32(Get(offset, 4), 0);
        public long GetInt64(int offset) => BitConverter.ToInt64(Get(offset, 8), 0);
        public ulong GetUInt64(int offset) => BitConverter.ToUInt64(Get(offset, 8), 0);
        public float GetFloat32(int offset) => BitConverter.ToSingle(Get(offset, 4), 0);
        public double GetFloat64(int offset) => BitConverter.ToDouble(Get(offset, 8), 0);

        public void SetInt8(int offset, sbyte value) => Set(offset, new[] { (byte)value });
        public void SetUInt8(int offset, byte value) => Set(offset, new[] { value });
        public void SetInt16(int offset, short value) => Set(offset, BitConverter.GetBytes(value));
        public void SetUInt16(int offset, ushort value) => Set(offset, BitConverter.GetBytes(value));
        public void SetInt32(int offset, int value) => Set(offset, BitConverter.GetBytes(value));
        public void SetUInt32(int offset, uint value) => Set(offset, BitConverter.GetBytes(value));
        public void SetInt64(int offset, long value) => Set(offset, BitConverter.GetBytes(value));
        public void SetUInt64(int offset, ulong value) => Set(offset, BitConverter.GetBytes(value));
        public void SetFloat32(int offset, float value) => Set(offset, BitConverter.GetBytes(value));
        public void SetFloat64(int offset, double value) => Set(offset, BitConverter.GetBytes(value));

        /// <summary>A counted string: a count word (StringCountWordBytes, 4 by default) then the characters.</summary>
        public string GetString(int offset)
        {
            // Only StringCountWordBytes is honoured. StringIsCounted, StringIsFixedLength,
            // StringIsZeroTerminated and StringPadBytes are ignored, whereas libplctag lays
            // strings out by these attributes.
            int countBytes = StringCountWordBytes ?? 4;
            byte[] count = Get(offset, countBytes);
            int length = countBytes >= 4 ? BitConverter.ToInt32(count, 0) : countBytes == 2 ? BitConverter.ToUInt16(count, 0) : count[0];
            return Encoding.ASCII.GetString(Get(offset + countBytes, Math.Min(length, Math.Max(0, buffer.Length - offset - countBytes))));
        }

        public void SetString(int offset, string value)
        {
            int countBytes = StringCountWordBytes ?? 4;
            byte[] count = BitConverter.GetBytes(value.Length);
            Set(offset, count.Take(countBytes).ToArray());
            Set(offset + countBytes, Encoding.ASCII.GetBytes(value));
        }
    }

    public interface IPlcMapper<T>
    {
        int? ElementSize { get; }
        T Decode(Tag tag);
        void Encode(Tag tag, T value);
    }

    /// <summary>A tag whose value is decoded by a mapper.</summary>
    public class Tag<M, T> : IDisposable where M : IPlcMapper<T>, new()
    {
        private readonly Tag tag = new Tag();
        private readonly M mapper = new M();

        public Tag() { tag.ElementSize = mapper.ElementSize; }

        public string Name { get => tag.Name; set => tag.Name = value; }
        public string Gateway { get => tag.Gateway; set => tag.Gateway = value; }
        public string Path { get => tag.Path; set => tag.Path = value; }
        public PlcType? PlcType { get => tag.PlcType; set => tag.PlcType = value; }
        public Protocol? Protocol { get => tag.Protocol; set => tag.Protocol = value; }
        public TimeSpan Timeout { get => tag.Timeout; set => tag.Timeout = value; }
        public T Value { get; set; }

        public void Initialize() => tag.Initialize();
        public void Read() { tag.Read(); Value = mapper.Decode(tag); }
        public void Write() { mapper.Encode(tag, Value); tag.Write(); }
        public Status GetStatus() => tag.GetStatus();
        public void Dispose() => tag.Dispose();
    }
}

namespace libplctag.NativeImport
{
    public static class plctag
    {
        /// <summary>
        /// This returns the Status member name, while the native call returns libplctag's own error
        /// text.
        /// </summary>
        public static string plc_tag_decode_error(int err) => ((Status)err).ToString();
    }
}

namespace libplctag.DataTypes
{
    public class StringPlcMapper : IPlcMapper<string>
    {
        public int? ElementSize => 88;
        public string Decode(Tag tag) => tag.GetString(0);
        public void Encode(Tag tag, string value) => tag.SetString(0, value);
    }

    public class TagInfo
    {
        public ushort Type { get; set; }
        public string Name { get; set; }
        public ushort Length { get; set; }
        public uint[] Dimensions { get; set; }
    }

    /// <summary>
    /// "@tags": the tag list as the device sends it, one entry after another: instance id (4 bytes),
    /// type (2), element length (2), three array dimensions (4 each), name length (2), name.
    /// </summary>
    public class TagInfoPlcMapper : IPlcMapper<TagInfo[]>
    {
        public int? ElementSize => null;
        public TagInfo[] Decode(Tag tag)
        {
            var list = new List<TagInfo>();
            for (int offset = 0; offset < tag.GetSize();)
            {
                int nameLength = tag.GetUInt16(offset + 20);
                list.Add(new TagInfo
                {
                    Type = tag.GetUInt16(offset + 4),
                    Length = tag.GetUInt16(offset + 6),
                    Dimensions = new[] { tag.GetUInt32(offset + 8), tag.GetUInt32(offset + 12), tag.GetUInt32(offset + 16) },
                    Name = new string(Enumerable.Range(0, nameLength).Select(i => (char)tag.GetUInt8(offset + 22 + i)).ToArray()),
                });
                offset += 22 + nameLength;
            }
            return list.ToArray();
        }
        public void Encode(Tag tag, TagInfo[] value) => throw new NotSupportedException();
    }

    public class UdtFieldInfo
    {
        public string Name { get; set; }
        public ushort Type { get; set; }
    }

    public class UdtInfo
    {
        public string Name { get; set; }
        public UdtFieldInfo[] Fields { get; set; } = Array.Empty<UdtFieldInfo>();
    }

    /// <summary>
    /// "@udt/&lt;id&gt;": a structure's definition as the device sends it: id (2 bytes), definition
    /// size (4), instance size (4), field count (2), handle (2), per field its metadata (2), type (2)
    /// and offset (4), then the zero-terminated names: the structure's ("Name;..."), then the fields'.
    /// </summary>
    public class UdtInfoPlcMapper : IPlcMapper<UdtInfo>
    {
        public int? ElementSize => null;
        public UdtInfo Decode(Tag tag)
        {
            int count = tag.GetUInt16(10);
            int offset = 14 + count * 8;
            string NextName()
            {
                var name = new StringBuilder();
                for (byte c; offset < tag.GetSize() && (c = tag.GetUInt8(offset++)) != 0;)
                    name.Append((char)c);
                return name.ToString();
            }
            string udtName = NextName().Split(';')[0];
            var fields = Enumerable.Range(0, count).Select(i => new UdtFieldInfo { Type = tag.GetUInt16(14 + i * 8 + 2) }).ToArray();
            foreach (UdtFieldInfo field in fields)
                field.Name = NextName();
            return new UdtInfo { Name = udtName, Fields = fields };
        }
        public void Encode(Tag tag, UdtInfo value) => throw new NotSupportedException();
    }
}
