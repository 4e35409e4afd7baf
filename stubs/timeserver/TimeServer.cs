// Stand-in for the time server behind SevenDayConnect.timeHttpStr: on 127.0.0.1 at the given port,
// it answers every GET with the current Unix time in seconds as a bare integer.
using System;
using System.Net;
using System.Text;
using System.Threading;

public static class TimeServer
{
	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]));
		Console.WriteLine("time server on http://127.0.0.1:" + args[0] + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static void Start(int port)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				byte[] body = Encoding.ASCII.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
	}
}
