// Starts the game at the Cover scene and plays it from commands on standard input, one a line,
// printing the screen after each; it ends at the end of input or when the game quits.
using System;
using UnityEngine;

Host.Start();
Console.WriteLine(Host.Screen());
string command;
while (!Engine.quit && (command = Console.ReadLine()) != null)
{
	try
	{
		Host.Do(command);
	}
	catch (Exception e)
	{
		Console.Error.WriteLine(e.Message);
	}
	Console.WriteLine(Host.Screen());
}
