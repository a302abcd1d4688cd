// Stand-in for Microsoft SQL Server, for the sample pages only: a TCP server on 127.0.0.1 that speaks
// just enough TDS 7.4 for Mono's SqlClient (PRELOGIN without encryption, LOGIN7 with any login, SQL
// batches) and runs each batch on SQLite, over the Northwind tables that northwind.sql beside it makes.
// Usage: mono SqlServer.exe [port], 1433 by default.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

class SqlServer
{
	static SqliteConnection db = new SqliteConnection("Data Source=:memory:");

	static void Main(string[] args)
	{
		db.Open();
		new SqliteCommand(File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "../northwind.sql"), db).ExecuteNonQuery();
		TcpListener listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 1433);
		listener.Start();
		while(true)
		{
			TcpClient client = listener.AcceptTcpClient();
			new Thread(() => Serve(client)).Start();
		}
	}

	static void Serve(TcpClient client)
	{
		using(client)
		using(Stream stream = client.GetStream())
		{
			byte type;
			byte[] message;
			while((message = Receive(stream, out type)) != null)
			{
				MemoryStream reply = new MemoryStream();
				BinaryWriter w = new BinaryWriter(reply, Encoding.Unicode);
				if(type == 0x12)
				{
					// PRELOGIN: VERSION 14.0, ENCRYPTION not supported.
					w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 14, 0, 0, 0, 0, 0, 2 });
				}
				else if(type == 0x10)
				{
					// LOGINACK: T-SQL, TDS 7.4, program "SQL" 14.0.
					w.Write(new byte[] { 0xAD, 16, 0, 1, 0x74, 0, 0, 4, 3, (byte)'S', 0, (byte)'Q', 0, (byte)'L', 0, 14, 0, 0, 0 });
					Done(w, 0, 0);
				}
				else if(type == 0x01)
				{
					// Text after ALL_HEADERS, whose length comes first.
					int headers = BitConverter.ToInt32(message, 0);
					Batch(w, Encoding.Unicode.GetString(message, headers, message.Length - headers));
				}
				else if(type == 0x06)
				{
					Done(w, 0x20, 0);
				}
				else
				{
					Error(w, "Only SQL batches are served.");
				}
				Send(stream, reply.ToArray());
			}
		}
	}

	/// <summary>Reads one message, which may span several packets; null when the client has gone.</summary>
	static byte[] Receive(Stream stream, out byte type)
	{
		MemoryStream message = new MemoryStream();
		byte[] header = new byte[8];
		type = 0;
		do
		{
			if(!ReadFully(stream, header, 8))
			{
				return null;
			}
			type = header[0];
			byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
			if(!ReadFully(stream, body, body.Length))
			{
				return null;
			}
			message.Write(body, 0, body.Length);
		}
		while((header[1] & 1) == 0);
		return message.ToArray();
	}

	static bool ReadFully(Stream stream, byte[] buffer, int count)
	{
		for(int n, read = 0; read < count; read += n)
		{
			try
			{
				n = stream.Read(buffer, read, count - read);
			}
			catch(IOException)
			{
				n = 0;
			}
			if(n == 0)
			{
				return false;
			}
		}
		return true;
	}

	static void Send(Stream stream, byte[] data)
	{
		int offset = 0, id = 1;
		do
		{
			int n = Math.Min(4096 - 8, data.Length - offset);
			bool last = offset + n == data.Length;
			stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)id++, 0 }, 0, 8);
			stream.Write(data, offset, n);
			offset += n;
		}
		while(offset < data.Length);
	}

	static void Done(BinaryWriter w, ushort status, long rows)
	{
		w.Write((byte)0xFD);
		w.Write(status);
		w.Write((ushort)0xC1);
		w.Write(rows);
	}

	static void Error(BinaryWriter w, string message)
	{
		MemoryStream token = new MemoryStream();
		BinaryWriter t = new BinaryWriter(token, Encoding.Unicode);
		t.Write(50000);
		t.Write((byte)1);
		t.Write((byte)16);
		t.Write((ushort)message.Length);
		t.Write(message.ToCharArray());
		t.Write((ushort)0);
		t.Write(0);
		w.Write((byte)0xAA);
		w.Write((ushort)token.Length);
		w.Write(token.ToArray());
		Done(w, 2, 0);
	}

	/// <summary>The TYPE_INFO of a column: a nullable int, bigint, bit, money or float, else an nvarchar(4000).</summary>
	static byte[] TypeInfo(TypeCode type)
	{
		switch(type)
		{
			case TypeCode.Int32: return new byte[] { 0x26, 4 };
			case TypeCode.Int64: return new byte[] { 0x26, 8 };
			case TypeCode.Boolean: return new byte[] { 0x68, 1 };
			case TypeCode.Decimal: return new byte[] { 0x6E, 8 };
			case TypeCode.Double: return new byte[] { 0x6D, 8 };
			default: return new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 };
		}
	}

	/// <summary>
	/// Runs the batch and writes its first result: COLMETADATA, a ROW each and DONE. Columns come
	/// back as int, bigint, bit, money, float or nvarchar, after their declared SQLite types.
	/// </summary>
	static void Batch(BinaryWriter w, string sql)
	{
		lock(db)
		{
			try
			{
				using(SqliteDataReader reader = new SqliteCommand(sql, db).ExecuteReader())
				{
					long rows = 0;
					TypeCode[] types = new TypeCode[reader.FieldCount];
					if(types.Length > 0)
					{
						w.Write((byte)0x81);
						w.Write((ushort)types.Length);
					}
					for(int i = 0; i < types.Length; i++)
					{
						types[i] = Type.GetTypeCode(reader.GetFieldType(i));
						w.Write(0);
						w.Write((ushort)1);
						w.Write(TypeInfo(types[i]));
						w.Write((byte)reader.GetName(i).Length);
						w.Write(reader.GetName(i).ToCharArray());
					}
					while(types.Length > 0 && reader.Read())
					{
						rows++;
						w.Write((byte)0xD1);
						for(int i = 0; i < types.Length; i++)
						{
							object v = reader.GetValue(i);
							byte[] info = TypeInfo(types[i]);
							if(info[0] == 0xE7)
							{
								byte[] text = v is DBNull ? null : Encoding.Unicode.GetBytes(Convert.ToString(v));
								w.Write((ushort)(text == null ? 0xFFFF : text.Length));
								w.Write(text ?? new byte[0]);
								continue;
							}
							w.Write((byte)(v is DBNull ? 0 : info[1]));
							switch(v is DBNull ? TypeCode.DBNull : types[i])
							{
								case TypeCode.Int32: w.Write(Convert.ToInt32(v)); break;
								case TypeCode.Int64: w.Write(Convert.ToInt64(v)); break;
								case TypeCode.Boolean: w.Write(Convert.ToBoolean(v)); break;
								case TypeCode.Double: w.Write(Convert.ToDouble(v)); break;
								case TypeCode.Decimal:
									// money: the amount in ten-thousandths, high half first.
									long money = (long)(Convert.ToDecimal(v) * 10000);
									w.Write((int)(money >> 32));
									w.Write((int)money);
									break;
							}
						}
					}
					Done(w, 0x10, types.Length > 0 ? rows : reader.RecordsAffected);
				}
			}
			catch(SqliteException e)
			{
				Error(w, e.Message);
			}
		}
	}
}
