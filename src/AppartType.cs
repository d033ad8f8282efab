using UnityEngine;

/// <summary>
/// A unit's data, on the unit's GameObject. appartType is 1 to 5 (T1 to T5); appartStatut is 0
/// libre, 1 optionné, 2 réservé, 3 vendu, or -1 when not communicated.
/// </summary>
public class AppartType : MonoBehaviour
{
    public int appartType;
    public float appartPrice;
    public float appartSurface;
    public int appartStatut;

    public bool Garage;
    public bool Jardin;
    public bool Terrasse;
    public bool Balcon;
}
