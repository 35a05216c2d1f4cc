using System;
using UnityEngine;

// Starts the scene and runs the commands typed on standard input, one a line, until the input ends
// or the game quits. Options: --screen WxH (default 960x600), --handheld.
int width = 960, height = 600;
bool handheld = false;
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--handheld") handheld = true;
    else if (args[i] == "--screen" && i + 1 < args.Length && args[i + 1].Split('x') is [string w, string h]
             && int.TryParse(w, out width) && int.TryParse(h, out height)) i++;
    else
    {
        Console.Error.WriteLine("usage: example [--screen WxH] [--handheld]");
        return 2;
    }
}

Scene scene = Scene.build(width, height, handheld);
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null) scene.run(line);
return 0;
