// The console around the game: one command a line from standard input.
var game = new Game(System.Console.Out);
string line;
while ((line = System.Console.ReadLine()) != null)
    game.Run(line);
