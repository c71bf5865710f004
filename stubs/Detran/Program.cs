// Part of the stand-in for the DETRAN services (not the real service): entry point of the local server.
// dotnet run --project stubs/Detran [--urls http://127.0.0.1:5080]
await Detran.Servidor.Criar(args).RunAsync();
