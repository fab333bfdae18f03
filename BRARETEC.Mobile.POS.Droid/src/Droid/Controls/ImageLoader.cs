/*
 * Shows a bitmap named by a resource string in an ImageView. Each loaded bitmap is kept in a
 * process-wide cache, so a later request for the same name is applied synchronously. On a cache
 * miss, the load runs asynchronously through ResourceManager, and the result is applied on the
 * caller's synchronization context.
 */
namespace BRARETEC.Mobile.POS.Droid.Controls {
  using System.Collections.Generic;
  using System.Collections.Concurrent;
  using System.Linq;
  using System.Threading.Tasks;
  using Android.Graphics;
  using Android.Widget;
  using Xamarin.Forms.Platform.Android;

  public static class ImageLoader {
    #region Fields

    /// <summary>
    /// Keyed by resource name and shared by every call; nothing here ever removes an entry.
    /// </summary>
    static IDictionary<string, Bitmap> m_cache = new ConcurrentDictionary<string, Bitmap>();

    #endregion

    #region Methods

    /// <summary>
    /// Loads a bitmap from the resource "media" in the Android native platform into the given ImageView.
    /// Loaded bitmaps are cached by resource name.
    /// </summary>
    public static void DisplayImageFromResource(ImageView imageView, string resource) {
      // A null, empty or whitespace name clears the view instead of loading anything.
      if(!string.IsNullOrWhiteSpace(resource)) {
        Bitmap bitmap = null;
        if(m_cache.TryGetValue(resource, out bitmap)) {
          imageView.SetImageBitmap(bitmap);
          return;
        }

        ResourceManager.GetBitmapAsync(imageView.Resources, resource)
          .ContinueWith(t => {
            var bmp = t.Result;
            // A null result leaves the view unchanged and is not cached, so the next call for that
            // name tries the load again.
            if(bmp != null) {
              if(!m_cache.ContainsKey(resource)) {
                m_cache.Add(resource, bmp);
              }

              imageView.SetImageBitmap(bmp);
            }
          }, global::System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
      } else
        imageView.SetImageBitmap(null);
    }

    #endregion


  }
}
