/*
 * Supplies a fixed palette of fourteen line colours, either by index with wrap-around or as an
 * endless cycling enumerator. Current starts at the first colour without a preceding MoveNext.
 * MoveNext always returns true and wraps to the first colour after the last one, so a foreach loop
 * over this enumerator never ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace ViewModels.ViewModel.Shared.PhaseEnvelope;

public class LineColorEnumerator : IEnumerator<Color>
{
    private static readonly List<Color> LineColors = new()
    {
        Color.FromRgb(0, 0, 255),
        Color.FromRgb(64, 150, 0),
        Color.FromRgb(255, 128, 0), // Orange
        
        Color.FromRgb(0, 192, 255),
        Color.FromRgb(150, 0, 0),
        Color.FromRgb(128, 255, 0),

        Color.FromRgb(255, 192, 64), // Jaune
        Color.FromRgb(128, 128, 255), // Violet
        Color.FromRgb(255, 128, 128), // Rose
        Color.FromRgb(192, 255, 64),

        Color.FromRgb(150, 64, 0),
        Color.FromRgb(0, 100, 64),
        Color.FromRgb(0, 255, 125),
        
        Color.FromRgb(128, 128, 128),

    };
    private int _current;
    
    public void Dispose()
    {
    }

    public Color GetColorForIndex(int index)
    {
        // Wraps the index onto the palette: for example, index 15 gives 15 % 14 = 1, the second
        // colour.
        int c = index % LineColors.Count;
        return LineColors[c];
    }
    
    public bool MoveNext()
    {
        _current++;
        // After the fourteenth colour (index 13), the enumerator returns to index 0.
        if (_current == LineColors.Count)
        {
            _current = 0;
        }
        return true;
    }

    public void Reset()
    {
        _current = 0;
    }

    public Color Current => LineColors[_current];
    object IEnumerator.Current => Current;
}
