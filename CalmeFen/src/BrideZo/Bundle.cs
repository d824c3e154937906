using System.Collections.Generic;

namespace BrideZo {
	///<summary>A set of resources, here the result of a search.</summary>
	public class Bundle<R> where R:Resource {
		public BundleType type;
		///<summary>Count of entries the search found.</summary>
		public int total;
		public List<BundleEntry<R>> entry;
	}

	public enum BundleType {
		searchset,
	}

	///<summary>Link of a bundle entry.</summary>
	public class BundleLink {
	}

	///<summary>Why an entry is in a search set and how well it matches.</summary>
	public class BundleSearch {
		public SearchEntryMode mode;
		public decimal score;
	}

	public enum SearchEntryMode {
		match,
	}

	///<summary>Request part of a transaction entry. Transactions are not served yet.</summary>
	public class BundleRequest {
	}

	///<summary>Response part of a transaction entry. Transactions are not served yet.</summary>
	public class BundleResponse {
	}
}
