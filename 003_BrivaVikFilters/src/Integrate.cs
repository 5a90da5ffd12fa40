/*
 * Computes the area under a float signal over part of its x range with a rectangle sum of the raw
 * samples.
 */
using System;
using BrivaVik.Filters.Interface;
using BrivaVik.Signals;
using BrivaVik.Ranges;
namespace BrivaVik.Filters {
  class Integrate {
    private double CalcArea(SignalF signal, RangeD rangeX) {
      if (!signal.RangeX.Includes(rangeX)) {
        throw new ArgumentOutOfRangeException("rangeX", "rangeX is not within the range of the signal.");
      }
      // Only raw Data is summed, so this requires identity y scaling and a zero y offset.
      if (signal.ScaleY != 1.0) {
        throw new InvalidOperationException("signal.ScaleY!=1.0");
      }
      if (signal.OffsetY != 0.0) {
        throw new InvalidOperationException("signal.OffsetY!=0.0");
      }
      int start = signal.ConvertX(rangeX.Low);
      int end = signal.ConvertX(rangeX.High);
      double sum = 0.0;
      // The start index is included and the end index is not. Data 1, 2, 3 over indices 0 to 2
      // with ScaleX 0.5 gives (1+2)·0.5 = 1.5.
      for (int i = start; i < end; i++) {
        sum += signal.Data[i];
      }
      return sum * signal.ScaleX;
    }
  }
}
