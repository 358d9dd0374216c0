/// <summary>
/// What a bathroom collider stands for: the pet's body, or one of the leaves stuck on it.
/// </summary>
public enum BathroomColliderType
{
	Body,
	LeafType,
}
