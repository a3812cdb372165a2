/// <summary>
/// States of a dog.
/// </summary>
public enum DogState
{
    None = 0,
    Idle,
    Move,
    CatchRabbit,
}
