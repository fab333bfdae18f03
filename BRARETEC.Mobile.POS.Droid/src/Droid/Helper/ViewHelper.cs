/*
 * Looks up an integer resource id by field name on a generated resource class T via reflection. It
 * then inflates that layout for a parent, without attaching it.
 */
namespace BRARETEC.Mobile.POS.Droid.Helper {
  using System;
  using System.Reflection;
  using Android.Content.Res;
  using Android.Views;

  public static class ViewHelper {
    #region Methods

    public static View CreateViewFromLayout<T>(ViewGroup parent, int viewType, string nameResource) {
      int resource = FindResource<T>(nameResource);
      if(resource > 0) {
        LayoutInflater inflater = LayoutInflater.From(parent.Context);
        // With attachToRoot set to false, the parent only supplies layout parameters, and the
        // caller must add the view itself.
        return inflater.Inflate(resource, parent, false);
      }

      return null;
    }

    public static int FindResource<T>(string resourceName) {
      if(!String.IsNullOrEmpty(resourceName)) {
        FieldInfo field = typeof(T).GetField(resourceName);
        if(field != null) {
          return (int)field.GetRawConstantValue();
        }
      }

      return -1;
    }

    #endregion
  }
}
