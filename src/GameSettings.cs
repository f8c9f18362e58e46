using System.Text.Json;
using System.Text.Json.Serialization;

namespace Kulicky.Core;

/// <summary>
/// Only ColorCount and HideNextPreview have init setters. The other values are fixed defaults that
/// neither object initializers nor System.Text.Json deserialization can change.
/// </summary>
public sealed class GameSettings
{
    // Hladina složitosti: počet unikátních barev v poolu
    public int ColorCount { get; init; } = 7;

    // Velikost herní plochy (čtvercová)
    public int BoardSize { get; } = 9; 

    // Počet míčků, které se doplní po každém platném tahu (klasicky 3)
    public int SpawnCount { get; } = 3;

    // Min. počet v řadě pro uvolnění (klasicky 5)
    public int MinLineLength { get; } = 5;

    // Kolik míčků je na začátku hry (klasicky ~5)
    public int InitialBalls { get; } = 5;

    // Míra skrytí preview (1.0 = plná, víc než 1.0 = méně informací)
    public double HiddenPreviewMultiplier { get; } = 1.5;

    // Uživatel si může zvolit, zda chce zapnout zkreslení preview
    public bool HideNextPreview { get; init; } = false;
}
