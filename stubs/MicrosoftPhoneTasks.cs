// Stand-in for the phone's store (Microsoft.Phone.Tasks): the review page is only announced.
using System;

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceReviewTask
    {
        public void Show() { Console.WriteLine("store: review page opened"); }
    }
}
