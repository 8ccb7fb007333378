// Stand-in for SQL Server (it can't be had here): a TDS listener on 127.0.0.1 port 1433 that speaks only
// what System.Data.SqlClient sends for SelmeLia: pre-login without encryption, login, and a query as an
// RPC call of sp_executesql. Each query runs with its parameters on MariaDB's database dalnerex; the rows
// come back with every column as nvarchar.
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TdsServer
{
    class Program
    {
        static string MariaDb = "server=127.0.0.1;port=3306;user=root;password=YOUR_DB_PASSWORD;database=dalnerex;";
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        const int PacketSize = 4096;

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            MariaDb = args.Length > 1 ? args[1] : MariaDb;
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("TDS stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        switch (type)
                        {
                            // Only pre-login, login and RPC messages are answered here. Any other
                            // message type, such as a plain SQL batch, silently ends the
                            // connection, whereas SQL Server answers it.
                            case 0x12: Send(stream, PreLogin()); break;
                            // The login message is never read, so any account and password are
                            // accepted, unlike SQL Server, which checks them.
                            case 0x10: Send(stream, LoginAck()); break;
                            case 0x03: Send(stream, Rpc(message)); break;
                            default: return;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header, 8)) return null;
                type = header[0];
                byte[] payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, payload, payload.Length)) return null;
                message.Write(payload, 0, payload.Length);
            } while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
            {
                if ((n = stream.Read(buffer, read, count - read)) == 0) return false;
            }
            return true;
        }

        static void Send(Stream stream, byte[] message)
        {
            byte packetId = 1;
            for (int offset = 0; ; offset += PacketSize - 8, packetId++)
            {
                int length = Math.Min(PacketSize - 8, message.Length - offset);
                bool last = offset + length >= message.Length;
                byte[] header = { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId, 0 };
                stream.Write(header, 0, 8);
                stream.Write(message, offset, length);
                if (last) break;
            }
            stream.Flush();
        }

        static byte[] PreLogin()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off)
            return new byte[] {
                0x00, 0, 21, 0, 6,  0x01, 0, 27, 0, 1,  0x02, 0, 28, 0, 1,  0x04, 0, 29, 0, 1,  0xFF,
                15, 0, 0x07, 0xD0, 0, 0,  0x02,  0x00,  0x00 };
        }

        static byte[] LoginAck()
        {
            TokenWriter w = new TokenWriter();
            w.EnvChange(1, BVarChar("dalnerex"), BVarChar("master"));
            w.EnvChange(7, BVarByte(Collation), BVarByte(new byte[0]));
            byte[] program = BVarChar("Microsoft SQL Server");
            w.Byte(0xAD);
            w.UShort(1 + 4 + program.Length + 4);
            w.Byte(1);
            w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.Bytes(program);
            w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Bytes(Done(0xFD, 0, 0, 0));
            return w.ToArray();
        }

        /// <summary>
        /// The procedure name is skipped unread, so every RPC runs as if it were sp_executesql,
        /// while SQL Server runs the procedure the call names.
        /// </summary>
        static byte[] Rpc(byte[] message)
        {
            int p = BitConverter.ToInt32(message, 0);
            int nameLength = BitConverter.ToUInt16(message, p);
            p += 2 + (nameLength == 0xFFFF ? 2 : nameLength * 2) + 2;

            // sp_executesql: the statement, the parameters' declarations, then the named values
            List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
            while (p < message.Length && message[p] != 0x80 && message[p] != 0xFF)
            {
                string name = Encoding.Unicode.GetString(message, p + 1, message[p] * 2);
                p += 1 + message[p] * 2 + 1;
                parameters.Add(new KeyValuePair<string, object>(name, ReadValue(message, ref p)));
            }

            TokenWriter w = new TokenWriter();
            // The statement goes to MariaDB as written, so it is run as MySQL-dialect SQL rather
            // than T-SQL, and the declarations parameter is dropped.
            w.Bytes(Query((string)parameters[0].Value, parameters.GetRange(2, parameters.Count - 2)));
            w.Byte(0x79);
            w.Int(0);
            w.Bytes(Done(0xFE, 0, 0, 0));
            return w.ToArray();
        }

        static object ReadValue(byte[] m, ref int p)
        {
            byte type = m[p++];
            if (type != 0xE7 && type != 0xEF)
            {
                // Only character parameters are read and any other type throws here, while SQL
                // Server accepts all of its parameter types.
                throw new NotSupportedException("TDS type 0x" + type.ToString("X2"));
            }

            int maxLength = BitConverter.ToUInt16(m, p);
            p += 2 + 5;
            if (maxLength == 0xFFFF)
            {
                ulong total = BitConverter.ToUInt64(m, p);
                p += 8;
                if (total == ulong.MaxValue) return DBNull.Value;
                MemoryStream value = new MemoryStream();
                for (int chunk; (chunk = BitConverter.ToInt32(m, p)) > 0; p += chunk)
                {
                    p += 4;
                    value.Write(m, p, chunk);
                }
                p += 4;
                return Encoding.Unicode.GetString(value.ToArray());
            }
            int length = BitConverter.ToUInt16(m, p);
            p += 2;
            if (length == 0xFFFF) return DBNull.Value;
            p += length;
            return Encoding.Unicode.GetString(m, p - length, length);
        }

        static byte[] Query(string sql, List<KeyValuePair<string, object>> values)
        {
            TokenWriter w = new TokenWriter();
            try
            {
                using (MySqlConnection connection = new MySqlConnection(MariaDb))
                using (MySqlCommand command = new MySqlCommand(sql, connection))
                {
                    foreach (KeyValuePair<string, object> value in values)
                    {
                        command.Parameters.AddWithValue(value.Key, value.Value);
                    }
                    connection.Open();
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        w.Byte(0x81);
                        w.UShort(reader.FieldCount);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            w.Int(0);
                            w.UShort(0x0001);
                            w.Byte(0xE7);
                            w.UShort(8000);
                            w.Bytes(Collation);
                            w.Bytes(BVarChar(reader.GetName(i)));
                        }
                        long rows = 0;
                        for (; reader.Read(); rows++)
                        {
                            w.Byte(0xD1);
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                if (reader.IsDBNull(i))
                                {
                                    w.UShort(0xFFFF);
                                    continue;
                                }
                                // Values are sent as text through Convert.ToString, so numbers and
                                // dates arrive as strings rather than in the typed columns SQL
                                // Server would return.
                                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i)));
                                w.UShort(text.Length);
                                w.Bytes(text);
                            }
                        }
                        w.Bytes(Done(0xFF, 0x0010, 0xC1, rows));
                    }
                }
            }
            catch (MySqlException ex)
            {
                byte[] text = Encoding.Unicode.GetBytes(ex.Message);
                byte[] server = BVarChar("TdsServer");
                w.Byte(0xAA);
                w.UShort(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4);
                // Every MariaDB error is sent with the same number, state and severity, whereas
                // SQL Server reports each error's own.
                w.Int(50000);
                w.Byte(1);
                w.Byte(16);
                w.UShort(text.Length / 2);
                w.Bytes(text);
                w.Bytes(server);
                w.Byte(0);
                w.Int(1);
                w.Bytes(Done(0xFF, 0x0002, 0xC1, 0));
            }
            return w.ToArray();
        }

        static byte[] Done(byte token, int status, int command, long rows)
        {
            TokenWriter w = new TokenWriter();
            w.Byte(token);
            w.UShort(status);
            w.UShort(command);
            w.Bytes(BitConverter.GetBytes(rows));
            return w.ToArray();
        }

        static byte[] BVarChar(string text)
        {
            return BVarByte(Encoding.Unicode.GetBytes(text), text.Length);
        }

        static byte[] BVarByte(byte[] bytes, int length = -1)
        {
            byte[] result = new byte[bytes.Length + 1];
            result[0] = (byte)(length < 0 ? bytes.Length : length);
            bytes.CopyTo(result, 1);
            return result;
        }

        class TokenWriter
        {
            readonly MemoryStream stream = new MemoryStream();

            public void Byte(int value) { stream.WriteByte((byte)value); }

            public void UShort(int value) { Bytes(BitConverter.GetBytes((ushort)value)); }

            public void Int(int value) { Bytes(BitConverter.GetBytes(value)); }

            public void Bytes(byte[] bytes) { stream.Write(bytes, 0, bytes.Length); }

            public void EnvChange(int type, byte[] newValue, byte[] oldValue)
            {
                Byte(0xE3);
                UShort(1 + newValue.Length + oldValue.Length);
                Byte(type);
                Bytes(newValue);
                Bytes(oldValue);
            }

            public byte[] ToArray() { return stream.ToArray(); }
        }
    }
}
