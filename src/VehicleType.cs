/// <summary>
/// Ten vehicle identifiers, Vehicle0 to Vehicle9, with underlying values 0 to 9.
/// </summary>
public enum VehicleType { Vehicle0, Vehicle1, Vehicle2, Vehicle3, Vehicle4, Vehicle5, Vehicle6, Vehicle7, Vehicle8, Vehicle9 }
