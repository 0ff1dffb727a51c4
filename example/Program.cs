// The host's part, played here in Unity's place: builds the scene, starts its scripts,
// then hands on the user's taps, a line each from stdin.
Scene.Build(args.Length > 0 ? args[0] : "http://127.0.0.1:8080/phphandler.php");
string line;
while ((line = Console.ReadLine()) != null)
{
	Scene.Input(line);
}
