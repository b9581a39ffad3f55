// Stand-in for the app store's billing service. It charges nothing and answers unpaid; only a test's own
// call to AnswerPaid makes it answer paid.
public static class Store {
	static bool paid;

	public static void AnswerPaid (bool value) { paid = value; }

	public static bool Buy (string product) {
		System.Console.WriteLine("  store: " + product + (paid ? " paid" : " unpaid"));
		return paid;
	}
}
