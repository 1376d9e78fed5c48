namespace HumanizedAutotyper.Core;

/// <summary>
/// AfterCharacterIndex is the index in the text of the character after which the break starts.
/// </summary>
public sealed record PlannedTypingBreak(
    int AfterCharacterIndex,
    BreakDurationPreset Duration,
    string PlacementDescription)
{
    public string Summary => $"{Duration.CompactName()} after {PlacementDescription}";
}

public static class BreakPlanner
{
    /// <summary>
    /// Returns breaks sorted by position. It returns an empty list when breaks are disabled, the
    /// text is null or empty, no duration is configured, or the text has no usable boundary. A null
    /// settings value means the defaults, which are disabled.
    /// </summary>
    public static IReadOnlyList<PlannedTypingBreak> Plan(string text, BreakSettings? settings)
    {
        var normalizedSettings = (settings ?? BreakSettings.Default).Normalized();
        if (!normalizedSettings.IsEnabled || string.IsNullOrEmpty(text))
        {
            return Array.Empty<PlannedTypingBreak>();
        }

        var durations = normalizedSettings.ExpandedDurations();
        if (durations.Count == 0)
        {
            return Array.Empty<PlannedTypingBreak>();
        }

        var candidates = BreakCandidates(text, durations.Count);
        if (candidates.Count == 0)
        {
            return Array.Empty<PlannedTypingBreak>();
        }

        // When there are fewer boundaries than breaks, only as many breaks as boundaries are
        // placed.
        var selectedCount = Math.Min(durations.Count, candidates.Count);
        var selectedCandidates = SelectCandidates(candidates, selectedCount);
        // Durations are sorted longest first before Take, so the shortest breaks are the ones
        // dropped. The longest also go to the slots nearest the middle of the text.
        return AssignDurations(durations.OrderByDescending(duration => duration.Seconds()).Take(selectedCount).ToArray(), selectedCandidates)
            .OrderBy(plannedBreak => plannedBreak.AfterCharacterIndex)
            .ToArray();
    }

    /// <summary>
    /// Prefers paragraphs, then sentences, and uses words only when there are no paragraph or
    /// sentence candidates at all. If neither level has enough candidates, the level with more
    /// wins.
    /// </summary>
    private static IReadOnlyList<BreakCandidate> BreakCandidates(string text, int requestedCount)
    {
        var paragraphCandidates = ParagraphBreakCandidates(text);
        if (paragraphCandidates.Count >= requestedCount)
        {
            return paragraphCandidates;
        }

        var sentenceCandidates = SentenceBreakCandidates(text);
        if (sentenceCandidates.Count >= requestedCount)
        {
            return sentenceCandidates;
        }

        if (sentenceCandidates.Count > paragraphCandidates.Count)
        {
            return sentenceCandidates;
        }

        return paragraphCandidates.Count > 0
            ? paragraphCandidates
            : WordBreakCandidates(text);
    }

    /// <summary>
    /// Each paragraph ends at its last trailing newline, so the break comes after the blank line.
    /// Lines holding only whitespace add no paragraph.
    /// </summary>
    private static IReadOnlyList<BreakCandidate> ParagraphBreakCandidates(string text)
    {
        var boundaryIndices = new List<int>();
        var index = 0;
        while (index < text.Length)
        {
            while (index < text.Length && text[index] == '\n')
            {
                index++;
            }

            if (index >= text.Length)
            {
                break;
            }

            var hasContent = false;
            var lastIndex = index;
            while (index < text.Length && text[index] != '\n')
            {
                if (!char.IsWhiteSpace(text[index]))
                {
                    hasContent = true;
                }

                lastIndex = index;
                index++;
            }

            while (index < text.Length && text[index] == '\n')
            {
                lastIndex = index;
                index++;
            }

            if (hasContent)
            {
                boundaryIndices.Add(lastIndex);
            }
        }

        // The final paragraph is dropped so no break comes at the very end of the text. This means
        // a single paragraph yields nothing.
        if (boundaryIndices.Count <= 1)
        {
            return Array.Empty<BreakCandidate>();
        }

        return boundaryIndices
            .Take(boundaryIndices.Count - 1)
            .Select((boundaryIndex, offset) => new BreakCandidate(boundaryIndex, $"paragraph {offset + 1}"))
            .ToArray();
    }

    /// <summary>
    /// Every '.', '?' or '!' is a boundary, so "..." gives three. The boundary moves past any
    /// whitespace that follows, so the break comes just before the next sentence starts.
    /// </summary>
    private static IReadOnlyList<BreakCandidate> SentenceBreakCandidates(string text)
    {
        var boundaryIndices = new List<int>();
        for (var index = 0; index < text.Length; index++)
        {
            if (!".?!".Contains(text[index]))
            {
                continue;
            }

            var candidateIndex = index;
            for (var lookahead = index + 1; lookahead < text.Length && char.IsWhiteSpace(text[lookahead]); lookahead++)
            {
                candidateIndex = lookahead;
            }

            boundaryIndices.Add(candidateIndex);
        }

        // The last sentence end is dropped for the same reason as paragraphs: no break after the
        // text is done.
        if (boundaryIndices.Count <= 1)
        {
            return Array.Empty<BreakCandidate>();
        }

        return boundaryIndices
            .Take(boundaryIndices.Count - 1)
            .Select((boundaryIndex, offset) => new BreakCandidate(boundaryIndex, $"sentence {offset + 1}"))
            .ToArray();
    }

    /// <summary>
    /// Fallback for text without paragraphs or sentences. Candidates are whitespace characters with
    /// non-whitespace both before and after them, so leading and trailing spaces never qualify.
    /// </summary>
    private static IReadOnlyList<BreakCandidate> WordBreakCandidates(string text)
    {
        if (text.Length <= 1)
        {
            return Array.Empty<BreakCandidate>();
        }

        // hasContentAfter[i] is true when any non-whitespace character comes after i. This is
        // built in one backward pass so the forward loop stays linear.
        var hasContentAfter = new bool[text.Length];
        var seenContent = false;
        for (var index = text.Length - 1; index >= 0; index--)
        {
            hasContentAfter[index] = seenContent;
            if (!char.IsWhiteSpace(text[index]))
            {
                seenContent = true;
            }
        }

        var boundaryIndices = new List<int>();
        var seenContentBefore = false;
        for (var index = 0; index < text.Length - 1; index++)
        {
            if (char.IsWhiteSpace(text[index]))
            {
                if (seenContentBefore && hasContentAfter[index])
                {
                    boundaryIndices.Add(index);
                }
            }
            else
            {
                seenContentBefore = true;
            }
        }

        return boundaryIndices
            .Select((boundaryIndex, offset) => new BreakCandidate(boundaryIndex, $"section {offset + 1}"))
            .ToArray();
    }

    /// <summary>
    /// Spreads the picks evenly and keeps them away from both ends of the list. For example, with
    /// 10 candidates and 3 picks, the formula floor(slot*12/4 - 1) gives indices 2, 5 and 8.
    /// </summary>
    private static IReadOnlyList<BreakCandidate> SelectCandidates(IReadOnlyList<BreakCandidate> candidates, int count)
    {
        var selectedCount = Math.Min(count, candidates.Count);
        if (selectedCount <= 0)
        {
            return Array.Empty<BreakCandidate>();
        }

        var selectedIndices = new List<int>();
        var usedIndices = new HashSet<int>();
        for (var slot = 1; slot <= selectedCount; slot++)
        {
            // The clamp is needed because the formula can reach past the ends. With 1 candidate
            // and 1 pick it gives floor(3/2 - 1) = 0. With 3 candidates and 3 picks, slot 3 gives
            // floor(15/4 - 1) = 2.
            var desiredIndex = (int)Math.Floor((slot * (candidates.Count + 2.0) / (selectedCount + 1.0)) - 1);
            var candidateIndex = NearestUnusedIndex(
                Math.Clamp(desiredIndex, 0, candidates.Count - 1),
                candidates.Count,
                usedIndices);
            // This is null only if every index is already used. That cannot happen while the
            // number of picks is at most the number of candidates, but the check keeps the loop
            // safe.
            if (!candidateIndex.HasValue)
            {
                continue;
            }

            selectedIndices.Add(candidateIndex.Value);
            usedIndices.Add(candidateIndex.Value);
        }

        // Collisions can add indices out of order, so they are sorted back into text order.
        return selectedIndices
            .Order()
            .Select(index => candidates[index])
            .ToArray();
    }

    /// <summary>
    /// Searches outward from targetIndex, trying the lower side first at each distance, so ties go
    /// toward the start of the text.
    /// </summary>
    private static int? NearestUnusedIndex(int targetIndex, int candidateCount, ISet<int> usedIndices)
    {
        for (var distance = 0; distance < candidateCount; distance++)
        {
            var lowerIndex = targetIndex - distance;
            if (lowerIndex >= 0 && !usedIndices.Contains(lowerIndex))
            {
                return lowerIndex;
            }

            var upperIndex = targetIndex + distance;
            if (distance > 0 && upperIndex < candidateCount && !usedIndices.Contains(upperIndex))
            {
                return upperIndex;
            }
        }

        return null;
    }

    private static IReadOnlyList<PlannedTypingBreak> AssignDurations(
        IReadOnlyList<BreakDurationPreset> durations,
        IReadOnlyList<BreakCandidate> candidates)
    {
        if (durations.Count == 0 || candidates.Count == 0)
        {
            return Array.Empty<PlannedTypingBreak>();
        }

        // Candidates are ranked by distance from the middle, and ties go to the lower index. With
        // 3 candidates the order is 1, 0, 2. Since durations arrive longest first, the longest
        // break lands nearest the middle.
        var centerIndex = (candidates.Count - 1) / 2.0;
        var centeredCandidateIndices = Enumerable.Range(0, candidates.Count)
            .OrderBy(index => Math.Abs(index - centerIndex))
            .ThenBy(index => index)
            .ToArray();

        var durationAssignments = new Dictionary<int, BreakDurationPreset>();
        for (var assignmentIndex = 0; assignmentIndex < Math.Min(durations.Count, centeredCandidateIndices.Length); assignmentIndex++)
        {
            durationAssignments[centeredCandidateIndices[assignmentIndex]] = durations[assignmentIndex];
        }

        // The result is listed in candidate order. Candidates with no duration assigned are
        // skipped.
        return Enumerable.Range(0, candidates.Count)
            .Where(durationAssignments.ContainsKey)
            .Select(index =>
            {
                var candidate = candidates[index];
                return new PlannedTypingBreak(
                    candidate.AfterCharacterIndex,
                    durationAssignments[index],
                    candidate.PlacementDescription);
            })
            .ToArray();
    }

    private sealed record BreakCandidate(int AfterCharacterIndex, string PlacementDescription);
}
