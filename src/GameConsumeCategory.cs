/// <summary>
/// Consumable categories: Non is 0, Gift is 1, and the rest count up to Bedroom_Cubs at 19.
/// </summary>
public enum GameConsumeCategory
{
    Non = 0,
    Gift = 1,
    DogFood,
    Milk,
    Beef,
    Egg,
    Sausage,
    Flower,
    Ball,
    Cup,
    Catbar,
    Mouse,
    Kiss,
    Fish,
    Recorder,
    Bedroom_Radio,
	Bedroom_Nipple,
	Bedroom_Clock,
    Bedroom_Blanket,
    Bedroom_Cubs,
}
