/// <summary>
/// States of a rabbit.
/// </summary>
public enum RabbitState
{
    None = 0,
    Idle,
    Move,
    Jump,
    Plant,
}
