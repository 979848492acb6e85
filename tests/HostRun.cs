using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// The start command run as a player would: a separate process of the host with its own prefs
/// folder, fed commands on standard input. Show() returns the screen `show` prints.
/// </summary>
public sealed class HostRun : IDisposable {

	public readonly string Folder;
	readonly Process process;
	readonly StringBuilder errors = new StringBuilder();

	public HostRun(string prefsTemplate = null, params string[] args) {
		Folder = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		if (prefsTemplate != null)
			File.Copy(prefsTemplate, Prefs);
		ProcessStartInfo start = new ProcessStartInfo("dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			UseShellExecute = false, WorkingDirectory = Folder,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		start.ArgumentList.Add("--prefs");
		start.ArgumentList.Add(Prefs);
		if (Array.IndexOf(args, "--seed") < 0) {
			start.ArgumentList.Add("--seed");
			start.ArgumentList.Add("7");
		}
		foreach (string a in args)
			start.ArgumentList.Add(a);
		process = Process.Start(start);
		process.ErrorDataReceived += (s, e) => { lock (errors) errors.AppendLine(e.Data); };
		process.BeginErrorReadLine();
	}

	public string Prefs => Path.Combine(Folder, "prefs.txt");

	public string Errors {
		get { lock (errors) return errors.ToString(); }
	}

	/// <summary>
	/// Sends the commands, then `show`, and returns what show printed.
	/// </summary>
	public string Show(params string[] commands) {
		foreach (string c in commands)
			process.StandardInput.WriteLine(c);
		process.StandardInput.WriteLine("show");
		process.StandardInput.Flush();
		StringBuilder screen = new StringBuilder();
		Task<string> read = null;
		while (true) {
			read = process.StandardOutput.ReadLineAsync();
			if (!read.Wait(TimeSpan.FromSeconds(120)) || read.Result == null)
				throw new Exception("the host stopped answering:\n" + screen + Errors);
			screen.AppendLine(read.Result);
			if (read.Result.StartsWith("totals "))
				return screen.ToString();
		}
	}

	/// <summary>
	/// Quits the game as the player would and waits for the process to end.
	/// </summary>
	public void Quit() {
		if (process.HasExited)
			return;
		process.StandardInput.WriteLine("quit");
		process.StandardInput.Flush();
		process.WaitForExit(60000);
	}

	public void Dispose() {
		Quit();
		if (!process.HasExited)
			process.Kill();
	}
}
