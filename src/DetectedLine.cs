namespace Kulicky.Core;

/// <summary>
/// Выигрышная линия: тип шарика и упорядоченные клетки, образующие прямой сегмент.
/// </summary>
public sealed record DetectedLine(int BallType, IReadOnlyList<Position> Cells);
