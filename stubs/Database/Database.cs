// Stand-in for the game's server script robot/database.php: keeps debris rows in memory and serves them on 127.0.0.1:PORT, any host and path.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

public static class Database {
	public static void Main (string[] args) {
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		List<string> rows = new List<string>();
		int id = 0;
		while (true) {
			using TcpClient client = listener.AcceptTcpClient();
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream);
			string method = reader.ReadLine().Split(' ')[0];
			int length = 0;
			for (string line; (line = reader.ReadLine()) != ""; )
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
					length = int.Parse(line.Substring(15));
			char[] body = new char[length];
			reader.ReadBlock(body, 0, length);
			NameValueCollection form = HttpUtility.ParseQueryString(new string(body));
			if (method == "POST" && form["action"] == "write")
				rows.Add(++id + ":" + form["type"] + string.Concat("abcuvwxyz".Select(f => ":" + (form[f.ToString()] ?? "0"))) + ";");
			else if (method == "POST" && form["action"] == "delete")
				rows.Clear();
			byte[] answer = Encoding.UTF8.GetBytes(method == "GET" ? string.Concat(rows) : "");
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(answer);
		}
	}
}
