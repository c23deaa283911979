/// <summary>
/// Empty internal class that declares no fields, methods or base type.
/// </summary>
internal class Placeholder {
}
