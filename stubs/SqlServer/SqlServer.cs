// Plain stand-in for SQL Server: it listens on 127.0.0.1 and speaks as much TDS 7.4 as
// System.Data.SqlClient needs (pre-login without encryption, a login that accepts anyone, SQL
// batches and sp_executesql calls with parameters), handing each statement to one SQLite
// database held in memory for the stand-in's life. SQLite's errors come back as TDS errors.
//   dotnet run --project stubs/SqlServer -- PORT
// Connection strings name it as "Data Source=tcp:127.0.0.1,PORT;Encrypt=false;...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;
using StandIns;

namespace SqlServerStandIn
{
    public class SqlServer : LoopbackServer
    {
        // Packet types
        private const byte SqlBatch = 0x01, Rpc = 0x03, TabularResult = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
        // Tokens
        private const byte ColMetadata = 0x81, Row = 0xD1, Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF,
            Error = 0xAA, LoginAck = 0xAD, EnvChange = 0xE3, ReturnStatus = 0x79;
        // DONE status bits
        private const ushort DoneFinal = 0x00, DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        // Type codes
        private const byte IntN = 0x26, FltN = 0x6D, BitN = 0x68, DateTimeN = 0x6F, NVarChar = 0xE7, NChar = 0xEF, VarChar = 0xA7;
        private const int PacketSize = 4096;
        private const ushort SpExecuteSql = 10;
        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly SqliteConnection database = new SqliteConnection("Data Source=:memory:");

        public SqlServer(int port) : base(port) { }

        public override void Start()
        {
            database.Open();
            base.Start();
        }

        public override void Stop()
        {
            base.Stop();
            lock (database)
                database.Close();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: SqlServer PORT");
                Environment.Exit(2);
            }
            new SqlServer(int.Parse(args[0])).Run("SQL Server stand-in");
        }

        protected override void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    switch (type)
                    {
                        case PreLogin: Send(stream, PreLoginResponse()); break;
                        // The LOGIN7 body is never read, so the user, password and database in a
                        // connection string have no effect. SQL Server checks the credentials;
                        // here every session reports master.
                        case Login7: Send(stream, LoginResponse()); break;
                        case SqlBatch: Send(stream, Execute(Unicode(message, SkipHeaders(message), message.Length), new List<KeyValuePair<string, object>>(), false)); break;
                        case Rpc: Send(stream, Call(message)); break;
                        // An attention only gets a DONE with the attention bit and cancels
                        // nothing. Each message has already run to its end before the next one is
                        // read, whereas SQL Server stops the running batch.
                        case Attention: Send(stream, Tokens(w => WriteDone(w, Done, DoneAttention, 0, 0))); break;
                        default: Send(stream, Tokens(w => { WriteError(w, "Unsupported TDS packet type " + type); WriteDone(w, Done, DoneError, 0, 0); })); break;
                    }
                }
            }
        }

        /// <summary>
        /// The data of one message, packets joined up to the one marked end-of-message; null when
        /// the client has closed the connection.
        /// </summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header))
                    return null;
                type = header[0];
                byte[] data = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, data))
                    return null;
                message.Write(data, 0, data.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0, n;
            while (read < buffer.Length && (n = stream.Read(buffer, read, buffer.Length - read)) > 0)
                read += n;
            return read == buffer.Length;
        }

        /// <summary>
        /// Sends a tabular result in packets of at most PacketSize bytes.
        /// </summary>
        private static void Send(Stream stream, byte[] data)
        {
            byte packetId = 1;
            for (int offset = 0; offset == 0 || offset < data.Length; offset += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + length >= data.Length;
                byte[] header = { TabularResult, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0x00, 0x33, packetId++, 0x00 };
                stream.Write(header, 0, 8);
                stream.Write(data, offset, length);
            }
            stream.Flush();
        }

        private static byte[] Tokens(Action<BinaryWriter> write)
        {
            MemoryStream buffer = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(buffer, Encoding.Unicode, true))
                write(writer);
            return buffer.ToArray();
        }

        /// <summary>
        /// A token whose body starts with its own 2-byte length.
        /// </summary>
        private static void WriteWithLength(BinaryWriter w, byte token, Action<BinaryWriter> body)
        {
            byte[] bytes = Tokens(body);
            w.Write(token);
            w.Write((ushort)bytes.Length);
            w.Write(bytes);
        }

        private static void WriteBVarChar(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        private static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        private static void WriteError(BinaryWriter w, string message)
        {
            WriteWithLength(w, Error, b =>
            {
                // Every error carries the same number, state and severity whatever its cause,
                // where SQL Server reports a number of its own for each kind of error.
                b.Write(50000);
                b.Write((byte)1);
                b.Write((byte)16);
                b.Write((ushort)message.Length);
                b.Write(Encoding.Unicode.GetBytes(message));
                WriteBVarChar(b, "SqlServerStandIn");
                WriteBVarChar(b, "");
                b.Write(1);
            });
        }

        /// <summary>
        /// Version 16.0, encryption not supported, no instance name, no MARS.
        /// </summary>
        private static byte[] PreLoginResponse()
        {
            byte[][] options = { new byte[] { 16, 0, 0x10, 0x00, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[0], new byte[] { 0x00 } };
            return Tokens(w =>
            {
                int offset = options.Length * 5 + 1;
                for (int i = 0; i < options.Length; i++)
                {
                    w.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
                    offset += options[i].Length;
                }
                w.Write((byte)0xFF);
                foreach (byte[] option in options)
                    w.Write(option);
            });
        }

        /// <summary>
        /// Any login is accepted: the database, collation and packet size, then LOGINACK for TDS 7.4.
        /// </summary>
        private static byte[] LoginResponse()
        {
            return Tokens(w =>
            {
                WriteWithLength(w, EnvChange, b => { b.Write((byte)1); WriteBVarChar(b, "master"); WriteBVarChar(b, ""); });
                WriteWithLength(w, EnvChange, b => { b.Write((byte)7); b.Write((byte)Collation.Length); b.Write(Collation); b.Write((byte)0); });
                WriteWithLength(w, LoginAck, b =>
                {
                    b.Write((byte)1);
                    b.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                    WriteBVarChar(b, "SqlServerStandIn");
                    b.Write(new byte[] { 16, 0, 0x10, 0x00 });
                });
                WriteWithLength(w, EnvChange, b => { b.Write((byte)4); WriteBVarChar(b, PacketSize.ToString()); WriteBVarChar(b, PacketSize.ToString()); });
                WriteDone(w, Done, DoneFinal, 0, 0);
            });
        }

        private static int SkipHeaders(byte[] message)
        {
            return BitConverter.ToInt32(message, 0);
        }

        private static string Unicode(byte[] bytes, int start, int end)
        {
            return Encoding.Unicode.GetString(bytes, start, end - start);
        }

        /// <summary>
        /// An RPC request: only sp_executesql, whose first parameter is the statement, the second
        /// the parameter declarations, and the rest the named values.
        /// </summary>
        private byte[] Call(byte[] message)
        {
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            try
            {
                BinaryReader r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
                r.BaseStream.Position = SkipHeaders(message);
                ushort nameLength = r.ReadUInt16();
                bool executeSql = nameLength == 0xFFFF
                    ? r.ReadUInt16() == SpExecuteSql
                    : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2)).EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase);
                r.ReadUInt16();
                // Only sp_executesql runs; SQL Server would run any named stored procedure.
                if (!executeSql)
                    throw new NotSupportedException("Only sp_executesql is supported");
                while (r.BaseStream.Position < message.Length)
                {
                    string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    r.ReadByte();
                    parameters.Add(new KeyValuePair<string, object>(name, ReadValue(r)));
                }
            }
            catch (Exception ex)
            {
                return Tokens(w => { WriteError(w, ex.Message); WriteDone(w, DoneProc, DoneError, 0, 0); });
            }
            return Execute((string)parameters[0].Value, parameters.GetRange(2, parameters.Count - 2), true);
        }

        /// <summary>
        /// Reads a parameter's TYPE_INFO and value: int, bigint, float, bit, datetime and the string
        /// types, any of them NULL.
        /// </summary>
        private static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case IntN:
                case FltN:
                case BitN:
                case DateTimeN:
                    r.ReadByte();
                    byte length = r.ReadByte();
                    if (length == 0)
                        return null;
                    if (type == FltN)
                        return length == 8 ? r.ReadDouble() : r.ReadSingle();
                    if (type == BitN)
                        return r.ReadByte() != 0;
                    if (type == DateTimeN)
                        return length == 8
                            ? new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddMilliseconds(r.ReadUInt32() * 10 / 3.0)
                            : new DateTime(1900, 1, 1).AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16());
                    return length == 1 ? r.ReadByte() : length == 2 ? r.ReadInt16() : length == 4 ? r.ReadInt32() : (object)r.ReadInt64();
                case NVarChar:
                case NChar:
                case VarChar:
                    ushort maxLength = r.ReadUInt16();
                    r.ReadBytes(Collation.Length);
                    Encoding encoding = type == VarChar ? Encoding.Latin1 : Encoding.Unicode;
                    if (maxLength == 0xFFFF)
                        return ReadPartiallyLengthPrefixed(r, encoding);
                    ushort size = r.ReadUInt16();
                    return size == 0xFFFF ? null : encoding.GetString(r.ReadBytes(size));
                default:
                    throw new NotSupportedException("Unsupported parameter type 0x" + type.ToString("X2"));
            }
        }

        /// <summary>
        /// A (max) value: its total length (all ones for NULL), then chunks up to an empty one.
        /// </summary>
        private static string ReadPartiallyLengthPrefixed(BinaryReader r, Encoding encoding)
        {
            if (r.ReadUInt64() == ulong.MaxValue)
                return null;
            MemoryStream value = new MemoryStream();
            uint chunk;
            while ((chunk = r.ReadUInt32()) > 0)
                value.Write(r.ReadBytes((int)chunk));
            return encoding.GetString(value.ToArray());
        }

        /// <summary>
        /// Runs the statements on SQLite: each result set as COLMETADATA and ROWs, then the count of
        /// rows affected; inside an RPC the tokens end with a return status and DONEPROC.
        /// </summary>
        private byte[] Execute(string sql, List<KeyValuePair<string, object>> parameters, bool inProc)
        {
            // Statements go to SQLite as written, so T-SQL syntax that SQLite lacks, such as
            // SELECT TOP, fails with SQLite's own message instead of running as on SQL Server.
            byte done = inProc ? DoneInProc : Done;
            return Tokens(w =>
            {
                ushort status = DoneFinal;
                try
                {
                    // All connections share one in-memory database under one lock. Tables made by
                    // one client are seen by the others, statements run one at a time, and nothing
                    // survives Stop, unlike SQL Server's stored databases.
                    lock (database)
                    {
                        using (SqliteCommand command = database.CreateCommand())
                        {
                            command.CommandText = sql;
                            foreach (KeyValuePair<string, object> parameter in parameters)
                                command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                            using (SqliteDataReader reader = command.ExecuteReader())
                            {
                                do
                                {
                                    if (reader.FieldCount > 0)
                                        WriteResultSet(w, reader, done);
                                } while (reader.NextResult());
                                if (reader.RecordsAffected >= 0)
                                    WriteDone(w, done, (ushort)(inProc ? DoneMore | DoneCount : DoneCount), 0, reader.RecordsAffected);
                                else if (!inProc)
                                    WriteDone(w, done, DoneFinal, 0, 0);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WriteError(w, ex.Message);
                    status = DoneError;
                    if (!inProc)
                        WriteDone(w, Done, status, 0, 0);
                }
                if (inProc)
                {
                    w.Write(ReturnStatus);
                    w.Write(status == DoneError ? 1 : 0);
                    WriteDone(w, DoneProc, status, 0, 0);
                }
            });
        }

        /// <summary>
        /// One result set: a column is bigint when all its values are integers, float when they
        /// are numbers, and nvarchar(max) otherwise.
        /// </summary>
        private static void WriteResultSet(BinaryWriter w, SqliteDataReader reader, byte done)
        {
            // Column types come from the values rather than from declarations, unlike SQL Server,
            // which reports each column's declared type. Values that SQLite holds as text, such as
            // dates, come back as nvarchar(max). A column with no rows or only NULLs is
            // nvarchar(max) too.
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            byte[] types = new byte[reader.FieldCount];
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = IntN;
                foreach (object[] row in rows)
                    if (row[i] is double && types[i] == IntN)
                        types[i] = FltN;
                    else if (!(row[i] is long || row[i] is double || row[i] is DBNull))
                        types[i] = NVarChar;
                if (rows.Count == 0 || rows.TrueForAll(row => row[i] is DBNull))
                    types[i] = NVarChar;
            }

            w.Write(ColMetadata);
            w.Write((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                w.Write(0);
                w.Write((ushort)0x0001);
                w.Write(types[i]);
                if (types[i] == NVarChar)
                {
                    w.Write((ushort)0xFFFF);
                    w.Write(Collation);
                }
                else
                    w.Write((byte)8);
                WriteBVarChar(w, reader.GetName(i));
            }
            foreach (object[] row in rows)
            {
                w.Write(Row);
                for (int i = 0; i < types.Length; i++)
                {
                    object value = row[i];
                    if (value is DBNull)
                    {
                        if (types[i] == NVarChar)
                            w.Write(ulong.MaxValue);
                        else
                            w.Write((byte)0);
                    }
                    else if (types[i] == IntN)
                    {
                        // Integers always go out as 8-byte bigint, whatever width the column was
                        // declared with.
                        w.Write((byte)8);
                        w.Write((long)value);
                    }
                    else if (types[i] == FltN)
                    {
                        w.Write((byte)8);
                        w.Write(Convert.ToDouble(value));
                    }
                    else
                    {
                        // Blobs come back as Base64 text in an nvarchar column rather than as
                        // varbinary.
                        byte[] text = Encoding.Unicode.GetBytes(value is byte[] blob ? Convert.ToBase64String(blob) : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                        w.Write((ulong)text.Length);
                        if (text.Length > 0)
                        {
                            w.Write(text.Length);
                            w.Write(text);
                        }
                        w.Write(0);
                    }
                }
            }
            WriteDone(w, done, DoneMore | DoneCount, 0xC1, rows.Count);
        }
    }
}
