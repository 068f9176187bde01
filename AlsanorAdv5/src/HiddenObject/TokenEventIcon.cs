/*
 * Pairing of a token id and an amount, set only in the constructor.
 */
namespace Alsanor.Adv5.HiddenObject
{
	public class TokenEventIcon
	{
		public TokenEventIcon(string tokenId, int amount)
		{
			TokenId = tokenId;
			Amount = amount;
		}

		public string TokenId { get; private set; }
		public int Amount { get; private set; }
	}
}
