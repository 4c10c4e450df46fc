// Stand-in for the billing service (GameBillingManagerExample): it connects, and every purchase
// answers unpaid.
using System;

public static class GameBillingManagerExample
{
	public static void init() { Console.WriteLine("Billing: connected"); }
	public static void purchase(string SKU) { Console.WriteLine("Billing: " + SKU + " refused, unpaid"); }
}
