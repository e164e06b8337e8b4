/*
 * Carries an exception as event data for handlers, and provides two small generic helpers: one
 * returns a CollectionBase's enumerator and one sets a NumericUpDown's Minimum.
 */
namespace App.Settings {
  using System;
  using System.Collections;
  using System.Windows.Forms;

  public class ExceptionEventArgs : EventArgs {
    /// <summary>
    /// Set once in the constructor and exposed read-only through the Exception property; a null
    /// argument is stored as given.
    /// </summary>
    readonly Exception exception ;
    public ExceptionEventArgs(Exception exception){
      this.exception = exception ;
    }
    public Exception Exception {
      get { 
        return exception ;
      }
    }

    internal static IEnumerator EnumerateItems<T0>(T0 collection, int key, char salt) where T0 : CollectionBase {
      return collection.GetEnumerator();
    }

    internal static void SetMinimum<T0>(T0 upDown, decimal minimum, int key, char salt) where T0 : NumericUpDown {
      upDown.Minimum = minimum;
    }

  }

}
