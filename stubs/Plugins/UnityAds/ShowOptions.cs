// Stand-in for Unity Ads' ShowOptions (ad service): how an ad is shown and who hears how it ended.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public bool pause { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }
}
