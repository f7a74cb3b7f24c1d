using System;

// The start: plays the ending scene in the console, one tap on the tap button for each line of input.
var scene = new EndingSceneHost();
Console.WriteLine("Press Enter to tap.");
while (scene.RunUntilTap() && Console.ReadLine() != null)
{
    scene.Tap();
}
if (EndingSceneHost.IsTopLoaded)
{
    Console.WriteLine("Loaded the scene \"Top\".");
}
