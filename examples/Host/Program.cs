// Starts the game and plays it from the commands on standard input, one a line.
Host.Boot();
Host.Run(System.Console.In);
