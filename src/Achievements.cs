using System;
using UnityEngine;

/// <summary>
/// This class represents the titles we earn for
/// completing certain steps
/// </summary>
[Serializable]
public class Achievement
{
    public string id;
    public string name;
    public string description;
}

/// <summary>
/// A single asset holds every achievement definition, one field per achievement, created from this
/// asset menu path.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Achievements")]
public class Achievements : ScriptableObject
{
    public Achievement allPuzzlesMastered;
    public Achievement allPuzzlesSolved;
    public Achievement belowPar;
    public Achievement halfMastered;
    public Achievement titleScreenTitles;
    public Achievement impressDev;
}
