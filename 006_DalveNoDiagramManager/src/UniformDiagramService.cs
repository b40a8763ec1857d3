using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;

namespace DalveNo.DiagramManager;

/// <summary>
/// Service to intersect (using linear interpolation) limit loads diagrams with load diagrams to get uniform loads on nodes. 
/// </summary>
public abstract class UniformDiagramService<T> where T : IDiagramEntry
{
  // Returns an entry of type T constructed at a specific vertical level
  protected abstract T CreateLine(Length level);

  // Sets the values of the resulting entry from a reference load
  protected abstract void SetValues(T resLoad, T refLoad);

  // Sets the interpolated values of the resulting entry between two other entries
  protected abstract void SetInterpolatedValues(T load1, T load2, T resLoad);

  // Checks if the value at the specific index is an extremum in the given sequence
  protected abstract bool IsExtremum(List<T> loadList, int index);

  /// <summary>
  /// Public method to get uniform diagrams.
  /// </summary>
  public List<IList<T>> GetUniformDiagrams(List<List<T>> loadLists, Length maxStep, out string error)
  {
    // Any exception is turned into an empty result, with its message returned in error.
    try
    {
      List<IList<T>> result = new List<IList<T>>();
      for (int i = 0; i < loadLists.Count; i++)
      {
        // Diagrams that are null or have fewer than two entries are removed from the caller's list
        // itself, so the later index pairing of result and loadLists stays aligned.
        if (loadLists[i] == null || loadLists[i].Count < 2)
        {
          loadLists.RemoveAt(i);
          i--;
        }
      }
      if (loadLists.Count == 0)
      {
        error = "";
        return new List<IList<T>>();
      }
      // With one usable diagram there is nothing to align, so an empty list is returned without an
      // error.
      if (loadLists.Count == 1)
      {
        error = "";
        return new List<IList<T>>();
      }

      // Calcul de l'emprise verticale des diagrammes
      double maxHeight = double.NegativeInfinity;
      // Each diagram is taken to be ordered from top to bottom, so the first entry is its highest
      // level and the last its lowest.
      loadLists.ForEach(x => maxHeight = Math.Max(maxHeight, x[0].GetZ()));
      double minHeight = double.PositiveInfinity;
      loadLists.ForEach(x => minHeight = Math.Min(minHeight, x[x.Count - 1].GetZ()));

      double height = maxHeight - minHeight;

      // Discrétisation du diagramme
      double countStep = Math.Ceiling(height / maxStep.Meters);
      // The step is the span split into equal parts no wider than maxStep, e.g. a 10 m span with a
      // 3 m maximum gives 4 steps of 2.5 m.
      var pasCalcul = height / countStep;
      // A zero span gives a 0/0 (NaN) step, which would make the level loop below meaningless.
      if (pasCalcul == 0 || double.IsNaN(pasCalcul) || height < 0)
      {
        error = "CalculationStepNotDefined";
        return new List<IList<T>>();
      }

      foreach (List<T> loadList in loadLists)
      {
        List<T> diag = new List<T>();
        // Accumulated floating error can stop the loop just above minHeight, so the bottom level
        // is added afterwards when it is missing.
        for (double cote = maxHeight; cote >= minHeight; cote -= pasCalcul)
        {
          diag.Add(CreateLine(Length.FromMeters(Math.Round(cote, 3))));
        }

        result.Add(diag);
        if (!diag.Last().GetZ().Equals(minHeight))
        {
          diag.Add(CreateLine(Length.FromMeters(Math.Round(minHeight, 3))));
        }
      }
      // Valeurs des noeuds
      List<double> ordonneesSpeciales = new List<double>();
      for (int idDiagramme = 0; idDiagramme < loadLists.Count; idDiagramme++)
      {
        for (int idLigne = 0; idLigne < loadLists[idDiagramme].Count; idLigne++)
        {
          bool extremum = IsExtremum(loadLists[idDiagramme], idLigne);
          // Extreme levels closer than 1 mm to one already collected are skipped, so each special
          // level is inserted only once.
          if (extremum == true && !ordonneesSpeciales.Exists(x => Math.Abs(loadLists[idDiagramme][idLigne].GetZ() - x) < 0.001))
          {
            ordonneesSpeciales.Add(loadLists[idDiagramme][idLigne].GetZ());
          }
        }
      }

      foreach (double ligne in ordonneesSpeciales)
      {
        foreach (IList<T> diag in result)
        {
          for (int ind = 0; ind < diag.Count; ind++)
          {
            // A special level is inserted only strictly between two existing levels, so one that
            // already matches a level or lies outside the span is not added.
            if (ind > 0)
            {
              if (diag[ind].GetZ() < ligne)
              {
                if (diag[ind - 1].GetZ() > ligne)
                {
                  diag.Insert(ind, CreateLine(Length.FromMeters(Math.Round(ligne, 3))));
                  break;
                }
              }
            }
          }
        }
      }
      for (int iDiag = 0; iDiag < result.Count; iDiag++)
      {
        var refDiag = result[iDiag];
        var origLoad = loadLists[iDiag];
        int iRef = 0;
        int iOrig = 0;
        // Both lists run from top to bottom; levels above a diagram's first entry are left unset.
        while (iOrig < origLoad.Count && iRef < refDiag.Count && iOrig >= 0)
        {
          T refLoad = refDiag[iRef];
          T origL = origLoad[iOrig];
          if (refLoad.GetZ() > origL.GetZ() && iOrig == 0)
          {
            iRef++;
            continue;
          }
          if (Math.Abs(origL.GetZ() - refLoad.GetZ()) < 0.001)
          {
            SetValues(refLoad, origL);
            iRef++;
            iOrig++;
          }
          else
          {
            if (origL.GetZ() < refLoad.GetZ())
            {
              // iOrig is at least 1 here, since the branch above has moved past every level above
              // the first entry.
              if (origLoad[iOrig - 1].GetZ() > refLoad.GetZ())
              {
                SetInterpolatedValues(origL, origLoad[iOrig - 1], refLoad);
                iRef++;
                continue;
              }
            }
            if (origL.GetZ() > refLoad.GetZ())
            {
              iOrig++;
            }
            else
            {
              // The cursor steps back when the original entry lies below the target level.
              iOrig--;
            }
          }
        }
      }
      error = "";
      return result;
    }
    catch (Exception exc)
    {
      error = exc.Message;
      return new List<IList<T>>();
    }
  }
}
