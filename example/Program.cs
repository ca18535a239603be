using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: loads the first scene (or the one named on the command line), runs frames and reads
/// the commands from standard input, one a line. With no input it runs a few seconds and shows the
/// state.
/// </summary>
public static class Program {

	public static int Main(string[] args) {
		string data = Environment.GetEnvironmentVariable("BLOCKS_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "savedata");
		var host = new Host(data);
		Engine.LoadScene(args.Length > 0 ? args[0] : "Intro");
		Engine.Step();
		bool any = false;
		string line;
		while (!Engine.quitRequested && (line = Console.In.ReadLine()) != null) {
			any = true;
			try {
				Console.Write(host.Run(line));
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is IndexOutOfRangeException) {
				Console.WriteLine(e.Message);
			}
		}
		if (!any) {
			Engine.Run(150);
			Console.Write(host.Show());
		}
		return 0;
	}
}
