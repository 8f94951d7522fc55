// Runs the server stand-in stubs/ProfileServer (built beside the tests) on a free loopback port with its own data file.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class ProfileServerProcess : IDisposable
{
	/// <summary>
	/// Output lines arrive on a background thread, so lines is read and written only under its own
	/// lock.
	/// </summary>
	private Process process;
	private List<string> lines = new List<string>();

	public string Url { get; private set; }
	public string DataFile { get; private set; }

	public ProfileServerProcess(string data = "{}")
	{
		// Each instance gets its own temp data file, seeded with data, and its own port, so
		// servers in different tests share no state.
		DataFile = Path.GetTempFileName();
		File.WriteAllText(DataFile, data);
		int port = FreePort();
		Url = "http://127.0.0.1:" + port;
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ProfileServer.dll"));
		start.ArgumentList.Add(port.ToString());
		start.ArgumentList.Add(DataFile);
		process = new Process { StartInfo = start };
		process.OutputDataReceived += (sender, e) => { if (e.Data != null) { lock (lines) { lines.Add(e.Data); } } };
		process.Start();
		process.BeginOutputReadLine();
		// If "listening" is not printed within the WaitFor window, the process is killed and its
		// file deleted before the exception is thrown.
		if (!WaitFor("listening"))
		{
			Dispose();
			throw new InvalidOperationException("the profile server did not start");
		}
	}

	public static int FreePort()
	{
		// Port 0 lets the OS pick a free loopback port, which is read and then released for the
		// server to bind.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// Whether the server printed a line containing the text, within 10 s.
	public bool WaitFor(string text)
	{
		// 200 polls 50 ms apart give the 10 s limit.
		for (int i = 0; i < 200; i++)
		{
			if (Output.Contains(text))
			{
				return true;
			}
			Thread.Sleep(50);
		}
		return false;
	}

	/// <summary>
	/// A snapshot of every line so far, joined with newlines.
	/// </summary>
	public string Output { get { lock (lines) { return string.Join("\n", lines); } } }

	/// <summary>
	/// Kills a still-running server and waits for it; the finally block still disposes the process
	/// and deletes the data file if killing throws.
	/// </summary>
	public void Dispose()
	{
		try
		{
			if (!process.HasExited)
			{
				process.Kill();
				process.WaitForExit();
			}
		}
		finally
		{
			process.Dispose();
			File.Delete(DataFile);
		}
	}
}
