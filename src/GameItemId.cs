/// <summary>
/// Item identifiers numbered by section in blocks of ten: Feed 1 to 5, Bedroom 10 to 17, Bathroom
/// 20 to 24, Clinic 30 to 37 and Park 40 to 47. Later toys take 300 to 306 and scene items 100 to
/// 102. Bedroom's extra members leave room for only two more before Bathroom_Brush at 20.
/// </summary>
public enum GameItemId
{
    None = 0,

    Scene_Gift = 100,
    Ticket_Park,
    Ticket_Race,
    
    // Feed
    Feed_DogFood = 1,
    Feed_Milk,
    Feed_Beef,
    Feed_Egg,
    Feed_Sausage,
    // Feed
    
    // Bedroom
    Bedroom_Radio = 10,
    Bedroom_Nipple,
    Bedroom_Clock,
    Bedroom_Blankets,
    Bedroom_Cubs,
    
    Bedroom_Radio_2,
    Bedroom_Cubs_2,
    Bedroom_Blankets_2,
    // Bedroom

    // Bathroom
    Bathroom_Brush = 20,
    Bathroom_Sponge,
    Bathroom_Showers,
    Bathroom_Tower,
    Bathroom_Perfume,
    // Bathroom
    
    // ClinicItemName
    Clinic_Thermometer = 30,
    Clinic_Syringes,
    Clinic_Heartbeat,
    Clinic_Medication,
    Clinic_Clips,
    Clinic_DrugSpray,
    Clinic_Magnifier,
    Clinic_XrayMachine,
    // ClinicItemName
    
    // Toy
    Park_Flower = 40,
    Park_Ball,
    Park_Cup,
    Park_Catbar,
    Park_Mouse,
    Park_Kiss,
    Park_Fish,
    Park_Recorder,
    
    Park_Carton = 300,
    Park_Dandelion,
	Park_Octopus,

	Park_MusicBox,
	Park_Duck,
	Park_Butterfly,
	Park_RubberBall,
    // Toy
}
