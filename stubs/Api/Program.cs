// Runs the API stand-in alone: dotnet run --project stubs/Api -- <port>
var (app, url) = await Api.ApiServer.Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
Console.WriteLine($"API stand-in on {url}");
await app.WaitForShutdownAsync();
