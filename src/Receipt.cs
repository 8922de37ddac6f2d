using System;

public class Receipt {
	public string Store;
	public string TransactionID;
	public string Payload;


	public Receipt() {
		Store = TransactionID = Payload = String.Empty;
	}

	public Receipt(string store, string transactionID, string payload) {
		Store = store;
		TransactionID = transactionID;
		Payload = payload;
	}
}

/// <summary>
/// This class holds two required pieces of information for IAP Validation with Google.
/// </summary>
public class PayloadAndroid {
	public string json;
	public string signature;

	public PayloadAndroid() {
		json = signature = String.Empty;
	}

	public PayloadAndroid(string _json, string _signature) {
		json = _json;
		signature = _signature;
	}
}
