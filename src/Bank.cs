/*
 * Data holder pairing a bank id with a bank name.
 */
using Assets.Scripts.Core.Network;

public class Bank { 
	public Bank() {
	}

	public string bankId { get; set; }
    public string bankName { get; set; }
}
