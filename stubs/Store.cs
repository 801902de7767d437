// Stand-in for the app store's billing of "Remove Ads": it answers unpaid; only a test's own call sets it paid.
using System;

public static class Store {
    static bool paid;

    public static void SetPaidForTests(bool value) { paid = value; }

    public static void Purchase(string productId, Action<bool> onCompletion) { onCompletion(paid); }
}
