#if !(__MonoCS__)
using System.Management;
#endif

namespace Brimeto.IS.Base  {

  /// <summary>Converts size values in bytes to formatted strings.
  /// </summary>
  public class FileSizeConversion {
    /// <summary>
    /// Formats the size represented by <paramref name="amt"/> in bytes to a string that
    /// describes the largest factor that the size may be rounded to (of Bytes, KB, MB, GB, TB, PB, EB, ZB, and YB)
    /// and to <paramref name="rounding"/> decimal places.
    /// For example, if <paramref name="amt"/> = 18874368 and <paramref name="rounding"/> = 3, then the method
    /// returns the string "18.000 MB".
    /// </summary>
    /// <param name="amt">The size, in bytes, to format as a string.</param>
    /// <param name="rounding">The number of digits after the decimal point to round <paramref name="amt"/></param>
    /// <returns></returns>
    public static string FormatSize (long amt, int rounding)
    {
      if (amt >= System.Math.Pow(2, 80))
      {
        double size = System.Math.Round((double) amt / System.Math.Pow(2, 70), rounding);
        return size.ToString(".000", System.Globalization.CultureInfo.InvariantCulture) + " YB";
      }
      if (amt >= System.Math.Pow(2, 70))
      {
        double size = System.Math.Round((double) amt / System.Math.Pow(2, 70), rounding);
        return size.ToString(".000", System.Globalization.CultureInfo.InvariantCulture) + " ZB";
      }
      if (amt >= System.Math.Pow(2, 60))
      {
        double size = System.Math.Round((double)amt / System.Math.Pow(2, 60), rounding);
        return size.ToString(".000", System.Globalization.CultureInfo.InvariantCulture) + " EB";
      }
      if (amt >= System.Math.Pow(2, 50))
      {
        double size = System.Math.Round((double)amt / System.Math.Pow(2, 50), rounding);
        return size.ToString(".000", System.Globalization.CultureInfo.InvariantCulture) + " PB";
      }
      if (amt >= System.Math.Pow(2,40))
      {
        double size = System.Math.Round((double)amt / System.Math.Pow(2,40), rounding);
        return size.ToString(".000", System.Globalization.CultureInfo.InvariantCulture) + " TB";
      }
      else if (amt >= System.Math.Pow(2,30))
      {
        double size = System.Math.Round((double)amt / System.Math.Pow(2,30), rounding);
        return size.ToString(".000", System.Globalization.CultureInfo.InvariantCulture) + " GB";
      }
      else if (amt >= System.Math.Pow(2,20))
      {
        double size = System.Math.Round((double)amt / System.Math.Pow(2,20),rounding);
        return size.ToString(".000", System.Globalization.CultureInfo.InvariantCulture) + " MB";
      }
      else if (amt >= System.Math.Pow(2,10))
      {
        double size = System.Math.Round((double)amt / System.Math.Pow(2,10),rounding);
        return size.ToString(".000", System.Globalization.CultureInfo.InvariantCulture) + " KB";
      }
      else
      {
        return amt.ToString() + " Bytes";
      }
    }//end: FormatSize
  }//end: class
}//end: namespace
