/*
 * Contract that decides whether one X509 certificate is accepted, returning true or false.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace Alsanor.Core.Network.SSL
{
	public interface ISbsCertificateValidator
	{
		bool IsCertificateValid( X509Certificate certificate );
	}
}
