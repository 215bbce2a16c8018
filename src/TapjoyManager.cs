/*
 * Plain data structs for a store response and a store receipt. A response wraps a Result holding a
 * code, a message, a transaction id, a receipt string and a product list whose entries each carry
 * their own Status. A receipt carries a status, a detail text, a count and its own product list.
 * Nothing in these types fills, parses or checks them.
 */
using System.Collections.Generic;

public struct TStoreResponse
{
	public struct Status {
        public string code;
        public string message;
    }

	public struct Product {
    	public string appid;
      	public string id;
      	public string name;
      	public string type;
      	public string kind;
      	public int validaty;
      	public double price;
      	public string startDate;
      	public string endDate;
      	public bool puchaseability;
      	public Status status;
    }

	public struct Result {
    	public string message;
    	public string code;
		public string txid;
    	public string receipt;
		/// <summary>
		/// count sits beside the product list; nothing here keeps the two equal.
		/// </summary>
		public int count;
		/// <summary>
		/// A List field in a default struct is null until assigned.
		/// </summary>
		public List<Product> product;
	}

	public string api_version;
	public string identifier;
	public string method;
	public Result result;
}

public struct TStoreReceipt
{
	public struct Product {
		public string log_time;
		public string appid;
		public string product_id;
		public int charge_amount;
		public string tid;
		public string detail_pname;
		public string bp_info;
	}
	
	public int status;
	public string detail;
	public string message;
	public int count;
	/// <summary>
	/// Null in a default struct, like the list in Result.
	/// </summary>
	public List<Product> product;
}
