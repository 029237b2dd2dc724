// The start: builds the arena and plays the commands typed on standard input, one a line.
using System;

Arena.Build();
string line;
while (!Arena.Over && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Arena.Do(line));
}
