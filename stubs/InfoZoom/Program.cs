// Stand-in for the InfoZoom desktop program: prints what it was asked to open, then stays open until it is ended.
System.Console.WriteLine("InfoZoom opens: " + string.Join(" ", args));
System.Threading.Thread.Sleep(-1);
