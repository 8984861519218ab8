/*
 * Event arguments that carry only a settable Message string.
 */
using System;

namespace GoogleMobileAds.Api {
  public class AdFailedToLoadEventArgs : EventArgs {
    public AdFailedToLoadEventArgs() : base() {}
    public string Message { get; set; }
  }
}
