// Part of the SQL Server stand-in: one client connection, speaking TDS 7.4 (MS-TDS) as far as
// System.Data.SqlClient needs it: PRELOGIN without encryption, LOGIN7 with a SQL login, SQL
// batches, RPC of sp_executesql and ATTENTION. Results go back as COLMETADATA, ROW and DONE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves one client connection: it reads TDS packets, answers each request message with one
    /// token stream, and ends the session when the client goes or a message cannot be handled.
    /// Unlike SQL Server, it offers no encryption, accepts only one configured SQL login, runs
    /// statements in SQLite, and supports no stored procedure but sp_executesql.
    /// </summary>
    public class TdsSession
    {
        private const int PacketSize = 4096;
        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly Server server;
        private readonly TcpClient client;
        private readonly Stream stream;
        private string loginDatabase;
        private Database database;
        private byte packetId;

        public TdsSession(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    byte type, status;
                    byte[] message = ReadMessage(out type, out status);
                    if (message == null)
                    {
                        break;
                    }
                    TokenWriter response = new TokenWriter();
                    switch (type)
                    {
                        case 0x12:
                            PreLogin(response);
                            break;
                        case 0x10:
                            if (!Login(message, response))
                            {
                                Send(response);
                                return;
                            }
                            break;
                        case 0x01:
                        case 0x03:
                            if ((status & 0x18) != 0)
                            {
                                ResetConnection(response);
                            }
                            if (type == 0x01)
                            {
                                Batch(message, response);
                            }
                            else
                            {
                                Rpc(message, response);
                            }
                            break;
                        // An ATTENTION gets an immediate DONE with the attention flag. Each
                        // request runs to completion before the next message is read, so there is
                        // never a running request to cancel.
                        case 0x06:
                            response.Done(0xFD, 0x0020, 0, 0);
                            break;
                        default:
                            response.Done(0xFD, 0, 0, 0);
                            break;
                    }
                    Send(response);
                }
            }
            catch (Exception ex)
            {
                // The client has gone, or sent what this stand-in cannot read: only this session ends.
                if (!(ex is IOException))
                {
                    Console.Error.WriteLine(ex);
                }
            }
            finally
            {
                if (database != null)
                {
                    database.Dispose();
                }
                client.Close();
            }
        }

        /// <summary>Reads packets up to the end of a message; null when the client has gone.</summary>
        private byte[] ReadMessage(out byte type, out byte firstStatus)
        {
            MemoryStream message = new MemoryStream();
            type = 0;
            firstStatus = 0;
            bool first = true;
            while (true)
            {
                byte[] header = ReadExactly(8);
                if (header == null)
                {
                    return null;
                }
                if (first)
                {
                    type = header[0];
                    firstStatus = header[1];
                    first = false;
                }
                int length = (header[2] << 8) | header[3];
                byte[] body = ReadExactly(length - 8);
                if (body == null)
                {
                    return null;
                }
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                {
                    return message.ToArray();
                }
            }
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }

        private void Send(TokenWriter response)
        {
            byte[] data = response.ToArray();
            int offset = 0;
            do
            {
                int chunk = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + chunk == data.Length;
                byte[] packet = new byte[chunk + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((chunk + 8) >> 8);
                packet[3] = (byte)(chunk + 8);
                packet[6] = ++packetId;
                Buffer.BlockCopy(data, offset, packet, 8, chunk);
                stream.Write(packet, 0, packet.Length);
                offset += chunk;
            }
            while (offset < data.Length);
        }

        /// <summary>
        /// The options sent back are fixed, and the client's PRELOGIN payload is ignored.
        /// Encryption is always refused, whereas SQL Server can encrypt the login or the whole
        /// connection.
        /// </summary>
        private void PreLogin(TokenWriter response)
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, terminator, then data.
            byte[][] options =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[0],
                new byte[] { 0x00 },
            };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                response.Byte((byte)i);
                response.UShortBigEndian(offset);
                response.UShortBigEndian(options[i].Length);
                offset += options[i].Length;
            }
            response.Byte(0xFF);
            foreach (byte[] option in options)
            {
                response.Bytes(option);
            }
        }

        private bool Login(byte[] login, TokenWriter response)
        {
            string user = LoginString(login, 40);
            string password = LoginPassword(login, 44);
            string catalog = LoginString(login, 68);
            // Only the one user and password held by the server are accepted. SQL Server checks
            // its own set of logins and also supports Windows authentication.
            if (user != server.User || password != server.Password)
            {
                response.Error(18456, 14, string.Format("Login failed for user '{0}'.", user));
                response.Done(0xFD, 0x0002, 0, 0);
                return false;
            }
            // An empty catalog falls back to a fixed database name here, where SQL Server would
            // use the login's default database.
            string found = server.FindDatabase(catalog.Length == 0 ? "DYNAMICS" : catalog);
            if (found == null)
            {
                response.Error(4060, 11, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", catalog));
                response.Error(18456, 14, string.Format("Login failed for user '{0}'.", user));
                response.Done(0xFD, 0x0002, 0, 0);
                return false;
            }
            loginDatabase = found;
            database = new Database(server, found);

            // LOGINACK: interface, TDS version 7.4, program name and version.
            TokenWriter ack = new TokenWriter();
            ack.Byte(0x01);
            ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.BVarChar("SQL Server stand-in");
            ack.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            response.Byte(0xAD);
            response.UShort(ack.Length);
            response.Bytes(ack.ToArray());
            response.EnvChange(1, found, "master");
            response.EnvChangeBytes(7, Collation, new byte[0]);
            // The packet size is announced as this fixed value, and the size the client asks for
            // in LOGIN7 is ignored, unlike SQL Server, which negotiates it.
            response.EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
            response.Done(0xFD, 0, 0, 0);
            return true;
        }

        private static string LoginString(byte[] login, int at)
        {
            int offset = BitConverter.ToUInt16(login, at);
            int length = BitConverter.ToUInt16(login, at + 2);
            return Encoding.Unicode.GetString(login, offset, length * 2);
        }

        /// <summary>The client swaps each byte's nibbles and XORs it with 0xA5; this undoes that.</summary>
        private static string LoginPassword(byte[] login, int at)
        {
            int offset = BitConverter.ToUInt16(login, at);
            int length = BitConverter.ToUInt16(login, at + 2) * 2;
            byte[] plain = new byte[length];
            for (int i = 0; i < length; i++)
            {
                byte b = (byte)(login[offset + i] ^ 0xA5);
                plain[i] = (byte)((b << 4) | (b >> 4));
            }
            return Encoding.Unicode.GetString(plain);
        }

        /// <summary>A pooled connection's next request asks for the login's own state back.</summary>
        private void ResetConnection(TokenWriter response)
        {
            // A reset here restores only the current database. SQL Server's reset also clears
            // other session state, such as SET options and temporary tables.
            response.EnvChangeBytes(18, new byte[0], new byte[0]);
            if (database.Name != loginDatabase)
            {
                string old = database.Name;
                database.Use(loginDatabase);
                response.EnvChange(1, loginDatabase, old);
            }
        }

        private static int SkipAllHeaders(byte[] message)
        {
            return (int)BitConverter.ToUInt32(message, 0);
        }

        private void Batch(byte[] message, TokenWriter response)
        {
            int start = SkipAllHeaders(message);
            string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
            Execute(sql, new Dictionary<string, object>(), response, false);
        }

        private void Rpc(byte[] message, TokenWriter response)
        {
            ParamReader reader = new ParamReader(message, SkipAllHeaders(message));
            int nameLength = reader.UShort();
            int procId = nameLength == 0xFFFF ? reader.UShort() : -1;
            if (procId == -1)
            {
                reader.Skip(nameLength * 2);
            }
            reader.UShort();
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            while (!reader.AtEnd)
            {
                parameters.Add(reader.Parameter());
            }
            // Any procedure other than sp_executesql is refused, and so is any procedure sent by
            // name rather than by id. The declaration string in the second parameter is never
            // read, so parameters keep the types they arrived with.
            if (procId != 10 || parameters.Count == 0)
            {
                response.Error(2812, 16, "Only sp_executesql is supported by this stand-in.");
                response.Done(0xFE, 0x0002, 0, 0);
                return;
            }
            Dictionary<string, object> values = new Dictionary<string, object>();
            for (int i = 2; i < parameters.Count; i++)
            {
                values[parameters[i].Key] = parameters[i].Value;
            }
            Execute(Convert.ToString(parameters[0].Value), values, response, true);
        }

        private void Execute(string sql, Dictionary<string, object> parameters, TokenWriter response, bool inProc)
        {
            byte doneToken = inProc ? (byte)0xFF : (byte)0xFD;
            List<string> statements = TsqlTranslator.SplitStatements(sql);
            bool failed = false;
            for (int i = 0; i < statements.Count && !failed; i++)
            {
                bool more = inProc || i < statements.Count - 1;
                try
                {
                    string oldDatabase = database.Name;
                    Database.Result result = database.Execute(statements[i], parameters);
                    if (database.Name != oldDatabase)
                    {
                        response.EnvChange(1, database.Name, oldDatabase);
                    }
                    if (result.Columns != null)
                    {
                        response.Results(result, Collation);
                    }
                    int status = (more ? 0x01 : 0) | (result.Count >= 0 ? 0x10 : 0);
                    response.Done(doneToken, status, result.Columns != null ? 0xC1 : 0, Math.Max(result.Count, 0));
                }
                catch (Exception ex) when (ex is SqliteException || ex is InvalidOperationException || ex is ArgumentException || ex is FormatException)
                {
                    failed = true;
                    // Errors carry the fixed numbers 50000 or 50001 and the message from SQLite or
                    // .NET, not SQL Server's own error numbers and texts.
                    response.Error(ex is SqliteException ? 50000 : 50001, 16, ex.Message);
                    response.Done(doneToken, (inProc ? 0x01 : 0) | 0x02, 0, 0);
                }
            }
            if (inProc)
            {
                response.Byte(0x79);
                response.Int(failed ? -6 : 0);
                response.Done(0xFE, failed ? 0x02 : 0, 0, 0);
            }
        }
    }

    /// <summary>Builds the token stream of one response.</summary>
    public class TokenWriter
    {
        private readonly MemoryStream data = new MemoryStream();

        public int Length { get { return (int)data.Length; } }

        public byte[] ToArray() { return data.ToArray(); }

        public void Byte(byte value) { data.WriteByte(value); }

        public void Bytes(byte[] value) { data.Write(value, 0, value.Length); }

        public void UShort(int value) { Bytes(BitConverter.GetBytes((ushort)value)); }

        public void UShortBigEndian(int value) { Byte((byte)(value >> 8)); Byte((byte)value); }

        public void Int(int value) { Bytes(BitConverter.GetBytes(value)); }

        public void Long(long value) { Bytes(BitConverter.GetBytes(value)); }

        public void BVarChar(string value)
        {
            Byte((byte)value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        public void UsVarChar(string value)
        {
            UShort(value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            byte[] newBytes = Encoding.Unicode.GetBytes(newValue);
            byte[] oldBytes = Encoding.Unicode.GetBytes(oldValue);
            Byte(0xE3);
            UShort(3 + newBytes.Length + oldBytes.Length);
            Byte(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            Byte(0xE3);
            UShort(3 + newValue.Length + oldValue.Length);
            Byte(type);
            Byte((byte)newValue.Length);
            Bytes(newValue);
            Byte((byte)oldValue.Length);
            Bytes(oldValue);
        }

        public void Done(byte token, int status, int command, long count)
        {
            Byte(token);
            UShort(status);
            UShort(command);
            Long(count);
        }

        public void Error(int number, byte severity, string message)
        {
            TokenWriter body = new TokenWriter();
            body.Int(number);
            body.Byte(1);
            body.Byte(severity);
            body.UsVarChar(message);
            // The server name is fixed, the procedure name is empty and the line number is always
            // 1, whichever statement failed.
            body.BVarChar("SQLSTANDIN");
            body.BVarChar("");
            body.Int(1);
            Byte(0xAA);
            UShort(body.Length);
            Bytes(body.ToArray());
        }

        /// <summary>COLMETADATA and one ROW per row.</summary>
        public void Results(Database.Result result, byte[] collation)
        {
            Byte(0x81);
            UShort(result.Columns.Count);
            foreach (Database.Column column in result.Columns)
            {
                Int(0);
                UShort(0x0009); // nullable, updatable unknown
                switch (column.Kind)
                {
                    case Database.Kind.Int:
                    case Database.Kind.SmallInt:
                        Byte(0x26);
                        Byte((byte)(column.Kind == Database.Kind.Int ? 4 : 2));
                        break;
                    case Database.Kind.Bit:
                        Byte(0x68);
                        Byte(1);
                        break;
                    case Database.Kind.Float:
                        Byte(0x6D);
                        Byte(8);
                        break;
                    default:
                        // Any column kind besides the integer kinds, bit and float is described to
                        // the client as NVARCHAR. A value of such a kind is therefore sent as text
                        // rather than in a SQL Server type of its own.
                        Byte(0xE7);
                        UShort(column.Kind == Database.Kind.LongText ? 0xFFFF : 8000);
                        Bytes(collation);
                        break;
                }
                BVarChar(column.Name);
            }
            foreach (object[] row in result.Rows)
            {
                Byte(0xD1);
                for (int i = 0; i < row.Length; i++)
                {
                    Value(result.Columns[i].Kind, row[i]);
                }
            }
        }

        private void Value(Database.Kind kind, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (kind)
            {
                case Database.Kind.Int:
                    Byte((byte)(isNull ? 0 : 4));
                    if (!isNull) Int(Convert.ToInt32(value));
                    break;
                case Database.Kind.SmallInt:
                    Byte((byte)(isNull ? 0 : 2));
                    if (!isNull) UShort(Convert.ToInt16(value));
                    break;
                case Database.Kind.Bit:
                    Byte((byte)(isNull ? 0 : 1));
                    if (!isNull) Byte((byte)(Convert.ToInt64(value) != 0 ? 1 : 0));
                    break;
                case Database.Kind.Float:
                    Byte((byte)(isNull ? 0 : 8));
                    if (!isNull) Bytes(BitConverter.GetBytes(Convert.ToDouble(value)));
                    break;
                case Database.Kind.LongText:
                    if (isNull)
                    {
                        Long(-1);
                        break;
                    }
                    byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value));
                    Long(text.Length);
                    if (text.Length > 0)
                    {
                        Int(text.Length);
                        Bytes(text);
                    }
                    Int(0);
                    break;
                default:
                    if (isNull)
                    {
                        UShort(0xFFFF);
                        break;
                    }
                    byte[] bytes = Encoding.Unicode.GetBytes(Convert.ToString(value));
                    UShort(bytes.Length);
                    Bytes(bytes);
                    break;
            }
        }
    }

    /// <summary>Reads the parameters of an RPC request.</summary>
    public class ParamReader
    {
        private readonly byte[] data;
        private int position;

        public ParamReader(byte[] data, int position)
        {
            this.data = data;
            this.position = position;
        }

        public bool AtEnd { get { return position >= data.Length; } }

        public void Skip(int count) { position += count; }

        public int Byte() { return data[position++]; }

        public int UShort() { int v = BitConverter.ToUInt16(data, position); position += 2; return v; }

        public int Int() { int v = BitConverter.ToInt32(data, position); position += 4; return v; }

        private byte[] Take(int count)
        {
            byte[] bytes = new byte[count];
            Buffer.BlockCopy(data, position, bytes, 0, count);
            position += count;
            return bytes;
        }

        /// <summary>Name, status, TYPE_INFO and value of one parameter.</summary>
        public KeyValuePair<string, object> Parameter()
        {
            int nameLength = Byte();
            string name = Encoding.Unicode.GetString(Take(nameLength * 2));
            Byte();
            int type = Byte();
            object value;
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN
                case 0x24: // GUID
                    Byte();
                    value = FixedValue(type, Take(Byte()));
                    break;
                case 0x30: // INT1
                case 0x32: // BIT
                    value = (long)Take(1)[0];
                    break;
                case 0x34: value = (long)BitConverter.ToInt16(Take(2), 0); break;
                case 0x38: value = (long)BitConverter.ToInt32(Take(4), 0); break;
                case 0x7F: value = BitConverter.ToInt64(Take(8), 0); break;
                case 0x3E: value = BitConverter.ToDouble(Take(8), 0); break;
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                {
                    Byte();
                    Byte();
                    int scale = Byte();
                    byte[] bytes = Take(Byte());
                    if (bytes.Length == 0)
                    {
                        value = null;
                        break;
                    }
                    decimal number = 0;
                    for (int i = bytes.Length - 1; i >= 1; i--)
                    {
                        number = number * 256 + bytes[i];
                    }
                    for (int i = 0; i < scale; i++)
                    {
                        number /= 10;
                    }
                    value = (double)(bytes[0] == 1 ? number : -number);
                    break;
                }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // VARCHAR
                case 0xAF: // CHAR
                case 0xA5: // VARBINARY
                {
                    int maxLength = UShort();
                    if (type != 0xA5)
                    {
                        Take(5);
                    }
                    byte[] bytes = maxLength == 0xFFFF ? Plp() : VarBytes();
                    value = bytes == null ? null : Text(type, bytes);
                    break;
                }
                case 0x63: // NTEXT
                case 0x23: // TEXT
                {
                    Int();
                    Take(5);
                    int length = Int();
                    value = length < 0 ? null : Text(type, Take(length));
                    break;
                }
                default:
                    // Rpc reads the parameters before it calls Execute, so Execute cannot catch
                    // this exception. It reaches Run, which ends the whole session without a
                    // reply, where SQL Server would answer with an error.
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
            return new KeyValuePair<string, object>(name, value);
        }

        private byte[] VarBytes()
        {
            int length = UShort();
            return length == 0xFFFF ? null : Take(length);
        }

        private byte[] Plp()
        {
            long total = BitConverter.ToInt64(data, position);
            position += 8;
            if (total == -1)
            {
                return null;
            }
            MemoryStream bytes = new MemoryStream();
            int chunk;
            while ((chunk = Int()) != 0)
            {
                bytes.Write(Take(chunk), 0, chunk);
            }
            return bytes.ToArray();
        }

        private static object Text(int type, byte[] bytes)
        {
            if (type == 0xA5)
            {
                return bytes;
            }
            return type == 0xA7 || type == 0xAF || type == 0x23 ? Encoding.Latin1.GetString(bytes) : Encoding.Unicode.GetString(bytes);
        }

        private static object FixedValue(int type, byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return null;
            }
            switch (type)
            {
                case 0x26:
                    return bytes.Length == 1 ? bytes[0] : bytes.Length == 2 ? BitConverter.ToInt16(bytes, 0) : bytes.Length == 4 ? BitConverter.ToInt32(bytes, 0) : BitConverter.ToInt64(bytes, 0);
                case 0x68:
                    return bytes[0] != 0 ? 1L : 0L;
                case 0x6D:
                    return bytes.Length == 4 ? BitConverter.ToSingle(bytes, 0) : BitConverter.ToDouble(bytes, 0);
                case 0x6F:
                    DateTime day = new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(bytes, 0));
                    return day.AddMilliseconds(BitConverter.ToUInt32(bytes, 4) * 10 / 3.0).ToString("yyyy-MM-dd HH:mm:ss.fff");
                default:
                    return new Guid(bytes).ToString();
            }
        }
    }
}
