namespace Kulicky.Core;

/// <summary>
/// Поиск максимальных прямых рядов одного типа шарика через заданные клетки.
/// </summary>
public static class LineDetector
{
    /// <summary>
    /// Возвращает все максимальные прямые серии одноцветных шариков длиной ≥ <paramref name="minLength"/>,
    /// проходящие через хотя бы одну из <paramref name="origins"/>.
    /// </summary>
    public static IReadOnlyList<DetectedLine> FindLinesThrough(
        Board board,
        IEnumerable<Position> origins,
        int minLength)
    {
        // Четыре оси (каждая без дубля в обратном направлении, чтобы не дублировать линии).
        ReadOnlySpan<(int dx, int dy)> directions = [(1, 0), (0, 1), (1, 1), (1, -1)];

        var found = new List<DetectedLine>();
        var seen = new HashSet<(Position start, int dx, int dy)>();

        foreach (var origin in origins)
        {
            // Off-board and empty origins start no line.
            if (!board.Contains(origin) || board.IsEmpty(origin)) continue;

            var type = board[origin];
            foreach (var (dx, dy) in directions)
            {
                // Отводим назад к началу сегмента
                var start = origin;
                // Walk back to the first cell of the run, so every origin on the same segment
                // yields the same start.
                while (true)
                {
                    var previous = new Position(start.X - dx, start.Y - dy);
                    if (!board.Contains(previous) || board[previous] != type) break;
                    start = previous;
                }

                // Собираем сегмент в положительном направлении
                var cells = new List<Position>();
                var cursor = start;
                while (board.Contains(cursor) && board[cursor] == type)
                {
                    cells.Add(cursor);
                    cursor = new Position(cursor.X + dx, cursor.Y + dy);
                }

                // With minLength 5, a run of four is dropped.
                if (cells.Count < minLength) continue;
                // The start and direction identify a segment, so a run reached from several
                // origins is reported only once.
                if (!seen.Add((start, dx, dy))) continue;
                found.Add(new DetectedLine(type, cells));
            }
        }

        return found;
    }
}
