/*
 * Builds and prints the scene, then for each input line echoes it, runs it as a command and
 * reprints.
 */
using System;

Scene.Build();
Scene.Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    try
    {
        if (!Scene.Do(line))
        {
            Console.WriteLine("unknown command: " + line);
        }
    }
    catch (Exception e)
    {
        Console.WriteLine(e.Message);
    }
    Scene.Print();
}
