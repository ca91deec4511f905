using System;
using UnityEngine;

// Does the Unity player's part: loads build index 0 ("Menu") and plays the typed commands, one a line,
// until the input ends or the game quits.
Scenes.Register();
Host.Start(0);
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
{
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    Commands.Run(line);
}
if (Host.QuitRequested) Console.WriteLine("The game has quit.");
