// The start: plays the host's part for Slings, one typed command a line.
using H.Games.Slings.Example;
using System;

var scene = args.Length == 2 ? new SlingsScene(int.Parse(args[0]), int.Parse(args[1])) : new SlingsScene();
Console.WriteLine(scene.State());
for (string line; (line = Console.ReadLine()) != null;)
{
    try
    {
        Console.WriteLine(scene.Do(line));
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
}
