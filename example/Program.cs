// The host's start: loads the first scene (or the one named), then plays the commands read from
// standard input, one a line, in the stand-in engine.
using System;
using UnityEngine;

public static class Program
{
	public static void Main( string[] args )
	{
		Scenes.Install();
		// GAME_SCREEN=WIDTHxHEIGHT sets the screen, e.g. 640x1136; else the designed 640x960.
		string screen = Environment.GetEnvironmentVariable( "GAME_SCREEN" );
		if( !string.IsNullOrEmpty( screen ) )
		{
			string[] size = screen.Split( 'x' );
			Screen.width = int.Parse( size[0] );
			Screen.height = int.Parse( size[1] );
		}
		Engine.LoadScene( args.Length > 0 ? args[0] : "Logo" );

		string line;
		while( !Engine.IsQuit && ( line = Console.ReadLine() ) != null )
		{
			string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			if( words.Length == 0 ) continue;
			Console.WriteLine( "> " + line.Trim() );
			Scenes.Command( words );
		}
	}
}
