/*
 * Finds a shortest path of orthogonal steps over empty cells by breadth-first search. FindPath
 * records visited flags and each cell's predecessor in flat arrays indexed Y*size+X, then
 * Reconstruct walks predecessors back from the target. The start cell itself need not be empty.
 */
namespace Kulicky.Core;

/// <summary>
/// Поиск кратчайшего пути между клетками по пустым клеткам (ортогональные шаги, BFS).
/// </summary>
public static class PathFinder
{
    private static readonly Position[] Steps =
    [
        new(1, 0), new(-1, 0), new(0, 1), new(0, -1)
    ];

    /// <returns>
    /// Путь от <paramref name="from"/> до <paramref name="to"/> включительно либо <c>null</c>,
    /// если путь не существует. Конечная клетка должна быть пустой.
    /// </returns>
    public static IReadOnlyList<Position>? FindPath(Board board, Position from, Position to)
    {
        if (!board.Contains(from) || !board.Contains(to)) return null;
        // This check comes before the emptiness test, so an occupied target still yields the
        // one-cell path when it equals the start.
        if (from == to) return [from];
        if (!board.IsEmpty(to)) return null;

        var size = board.Size;
        var visited = new bool[size * size];
        var previous = new Position?[size * size];
        var queue = new Queue<Position>();

        visited[from.Y * size + from.X] = true;
        queue.Enqueue(from);

        while (queue.Count > 0)
        {
            var current = queue.Dequeue();
            foreach (var step in Steps)
            {
                var next = new Position(current.X + step.X, current.Y + step.Y);
                if (!board.Contains(next)) continue;
                var index = next.Y * size + next.X;
                if (visited[index] || !board.IsEmpty(next)) continue;

                // Marking on discovery keeps each cell queued once and fixes its first
                // predecessor, which lies on a shortest route.
                visited[index] = true;
                previous[index] = current;

                // Breadth-first order makes the first discovery minimal, e.g. a target two steps
                // right gives [from, middle, to].
                if (next == to)
                {
                    return Reconstruct(previous, size, from, to);
                }

                queue.Enqueue(next);
            }
        }

        return null;
    }

    private static IReadOnlyList<Position> Reconstruct(Position?[] previous, int size, Position from, Position to)
    {
        var path = new List<Position>();
        var cursor = to;
        while (cursor != from)
        {
            path.Add(cursor);
            // Each cell reached got a predecessor when first marked, so the chain ends at the
            // start.
            cursor = previous[cursor.Y * size + cursor.X]!.Value;
        }
        path.Add(from);
        path.Reverse();
        return path;
    }
}
