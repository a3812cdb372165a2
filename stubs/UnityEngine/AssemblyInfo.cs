// Stand-in assembly attributes: the player program and the tests reach the engine's player-side hooks.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("UnityPlayer")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]
