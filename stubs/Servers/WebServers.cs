// Stand-in for the game's web servers (records, promotion banners, promo codes): one HTTP/1.1 server on 127.0.0.1 answering by path.
// Like the real servers it keeps its data (the records tables, each product's banner rotation) in a file when given one.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

public class WebServers
{
	string secretKey;
	Dictionary<string, List<Dictionary<string, string>>> banners;
	string dataFile;
	Data data = new Data();
	object sync = new object();
	TcpListener listener;
	static readonly byte[] blankPng = MakePng(64, 32);
	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, IncludeFields = true };

	class Data
	{
		public Dictionary<string, int> nextBanner = new Dictionary<string, int>();
		public Dictionary<string, List<Record>> tables = new Dictionary<string, List<Record>>();
	}

	class Record
	{
		public string name;
		public int score;
	}

	public WebServers(string secretKey, string bannersFile, string dataFile = null)
	{
		this.secretKey = secretKey;
		this.dataFile = dataFile;
		banners = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, string>>>>(File.ReadAllText(bannersFile));
	}

	public static void UseAsProxy(int port)
	{
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
	}

	public int Start(int port)
	{
		if (dataFile != null && File.Exists(dataFile))
			data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile), jsonOptions);
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		TcpListener l = listener;
		Task.Run(() => AcceptLoop(l));
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	public void Stop()
	{
		if (listener != null)
			listener.Stop();
		listener = null;
	}

	async Task AcceptLoop(TcpListener l)
	{
		while (true) {
			TcpClient client;
			try {
				client = await l.AcceptTcpClientAsync();
			} catch (Exception) {
				return;  // stopped
			}
			_ = Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client)
	{
		using (client) {
			try {
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 10000;
				StreamReader reader = new StreamReader(stream, Encoding.Latin1);
				string requestLine = reader.ReadLine();
				if (requestLine == null)
					return;
				string line;
				while ((line = reader.ReadLine()) != null && line != "") { }

				int status = 404;
				string type = "text/plain";
				byte[] body = new byte[0];
				string[] parts = requestLine.Split(' ');
				if (parts.Length >= 2)
					Answer(parts[1], ref status, ref type, ref body);

				string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n" +
					"Content-Type: " + type + "\r\n" +
					"Content-Length: " + body.Length + "\r\n" +
					"Connection: close\r\n\r\n";
				byte[] headBytes = Encoding.ASCII.GetBytes(head);
				stream.Write(headBytes, 0, headBytes.Length);
				stream.Write(body, 0, body.Length);
				stream.Flush();
			} catch (Exception e) {
				Console.Error.WriteLine("WebServers: " + e.Message);
			}
		}
	}

	void Answer(string target, ref int status, ref string type, ref byte[] body)
	{
		// absolute form (through a proxy) or origin form: keep the path and query only
		int scheme = target.IndexOf("://");
		if (scheme >= 0) {
			int slash = target.IndexOf('/', scheme + 3);
			target = slash < 0 ? "/" : target.Substring(slash);
		}
		if (!target.StartsWith("/"))
			return;
		int q = target.IndexOf('?');
		string path = q < 0 ? target : target.Substring(0, q);
		Dictionary<string, string> query = ParseQuery(q < 0 ? "" : target.Substring(q + 1));

		string text = null;
		switch (path) {
			case "/records.php":
				text = Records("endless", Get(query, "type"));
				break;
			case "/records_campaign.php":
				text = Records("adventure", Get(query, "type"));
				break;
			case "/new_record.php":
				text = NewRecord("endless", Get(query, "name"), Get(query, "time"), Get(query, "type"), Get(query, "check"));
				break;
			case "/new_record_campaign.php":
				text = NewRecord("adventure", Get(query, "name"), Get(query, "score"), Get(query, "type"), Get(query, "check"));
				break;
			case "/banner_server.php":
				text = Banner(Get(query, "id_producto"), Get(query, "accion"), Get(query, "id_banner"));
				break;
			case "/consume_promo_code.php":
				text = "0";
				break;
		}
		if (text != null) {
			status = 200;
			body = Encoding.UTF8.GetBytes(text);
			type = text.StartsWith("[") || text.StartsWith("{") ? "application/json" : "text/plain";
		} else if (path.StartsWith("/images/banners/banner") && path.EndsWith(".png")) {
			status = 200;
			body = blankPng;
			type = "image/png";
		}
	}

	static Dictionary<string, string> ParseQuery(string query)
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		foreach (string pair in query.Split('&')) {
			if (pair == "")
				continue;
			int eq = pair.IndexOf('=');
			string key = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? "" : pair.Substring(eq + 1);
			result[Decode(key)] = Decode(value);
		}
		return result;
	}

	static string Decode(string s)
	{
		return Uri.UnescapeDataString(s.Replace('+', ' '));
	}

	static string Get(Dictionary<string, string> query, string key)
	{
		string value;
		return query.TryGetValue(key, out value) ? value : "";
	}

	List<Record> Table(string kind, string type)
	{
		string key = kind + ":" + type;
		List<Record> table;
		if (!data.tables.TryGetValue(key, out table)) {
			table = new List<Record>();
			data.tables[key] = table;
		}
		return table;
	}

	string Records(string kind, string type)
	{
		List<object> list = new List<object>();
		lock (sync) {
			foreach (Record r in Table(kind, type))
				list.Add(new { name = r.name, score = r.score });
		}
		return JsonSerializer.Serialize(list, jsonOptions);
	}

	string NewRecord(string kind, string name, string score, string type, string check)
	{
		string expected = Convert.ToBase64String(Encoding.UTF8.GetBytes(name + score + type + secretKey));
		// the game does not escape the check: a '+' of the Base64 arrives decoded as a space
		int value;
		if (check.Replace(' ', '+') != expected || !int.TryParse(score, out value))
			return "";
		bool lowestFirst = kind == "endless" && type == "2";
		Record record = new Record { name = name, score = value };
		lock (sync) {
			List<Record> table = Table(kind, type);
			int i = 0;
			while (i < table.Count && (lowestFirst ? table[i].score <= value : table[i].score >= value))
				i++;
			table.Insert(i, record);
			Save();
			return (i + 1).ToString();
		}
	}

	string Banner(string product, string action, string idBanner)
	{
		if (action == "click") {
			Console.Error.WriteLine("WebServers: banner click, product " + product + ", banner " + idBanner);
			return "{\"codigo\":\"1\"}";
		}
		List<Dictionary<string, string>> list;
		if (action != "impresion" || !banners.TryGetValue(product, out list) || list.Count == 0)
			return "{\"codigo\":\"0\"}";
		Dictionary<string, string> banner;
		lock (sync) {
			int n;
			data.nextBanner.TryGetValue(product, out n);
			banner = list[n % list.Count];
			data.nextBanner[product] = n + 1;
			Save();
		}
		return JsonSerializer.Serialize(new {
			codigo = "1",
			id_banner = Get(banner, "id_banner"),
			titulo = Get(banner, "titulo"),
			descripcion = Get(banner, "descripcion")
		}, jsonOptions);
	}

	// called under the lock after each change
	void Save()
	{
		if (dataFile != null)
			File.WriteAllText(dataFile, JsonSerializer.Serialize(data, jsonOptions));
	}

	// A white RGB PNG: signature, IHDR, one zlib-compressed IDAT, IEND.
	static byte[] MakePng(int width, int height)
	{
		byte[] raw = new byte[height * (1 + width * 3)];
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width * 3; x++)
				raw[y * (1 + width * 3) + 1 + x] = 255;
		MemoryStream zipped = new MemoryStream();
		using (ZLibStream z = new ZLibStream(zipped, CompressionLevel.Optimal, true))
			z.Write(raw, 0, raw.Length);

		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		byte[] ihdr = new byte[13];
		WriteInt(ihdr, 0, width);
		WriteInt(ihdr, 4, height);
		ihdr[8] = 8;  // bit depth
		ihdr[9] = 2;  // truecolour
		Chunk(png, "IHDR", ihdr);
		Chunk(png, "IDAT", zipped.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(MemoryStream png, string name, byte[] data)
	{
		byte[] chunk = new byte[12 + data.Length];
		WriteInt(chunk, 0, data.Length);
		Encoding.ASCII.GetBytes(name, 0, 4, chunk, 4);
		Array.Copy(data, 0, chunk, 8, data.Length);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < 8 + data.Length; i++) {
			crc ^= chunk[i];
			for (int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
		}
		WriteInt(chunk, 8 + data.Length, (int)~crc);
		png.Write(chunk, 0, chunk.Length);
	}

	static void WriteInt(byte[] b, int at, int v)
	{
		b[at] = (byte)(v >> 24);
		b[at + 1] = (byte)(v >> 16);
		b[at + 2] = (byte)(v >> 8);
		b[at + 3] = (byte)v;
	}
}
