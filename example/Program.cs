// The start: builds the example level, then runs each typed line of input and prints the status after it.
using System;

Level level = new Level();
string line;
while ((line = Console.ReadLine()) != null)
{
    level.Run(line);
    Console.WriteLine(level.Status());
}
