/*
 * Hands a URL string unchanged to Unity's Application.OpenURL to open it.
 */
using UnityEngine;

namespace Timberborn.WebNavigation {
  public class UrlOpener {

    public void OpenInBrowser(string url) {
      Application.OpenURL(url);
    }
    
  }
}
