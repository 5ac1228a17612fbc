/*
 * Composes an email from receivers, subject and body lines into a mailto URL and hands it to
 * Application.OpenURL, which leaves sending to the device's mail handler. SendMailCommandParams
 * arrives as the command's first argument.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SyroLio.Core;

namespace SyroLio.Net.Mail
{
	//=================================
	// Other classes
	//=================================

	public sealed class SendMailCommandParams
	{
		public readonly string Subject;
		public readonly List<string> ReceiverList = new List<string>();
		public readonly List<string> BodyLines = new List<string>();
		
		//=============== Constructors ===============\\
		public SendMailCommandParams(List<string> receiverList, string subject, List<string> bodyLines)
		{
			// This constructor copies both lists, so both must be non-null for AddRange.
			ReceiverList.AddRange(receiverList);
			BodyLines.AddRange(bodyLines);
			Subject = subject;
		}
		
		public SendMailCommandParams(string receiver, string subject, List<string> bodyLines)
		{
			ReceiverList.Add(receiver);
			// Here the caller's body list itself is kept in place of the initializer's list, so
			// later changes by the caller show up in BodyLines.
			BodyLines = bodyLines;
			Subject = subject;
		}
	}
	
	public sealed class SendMailCommand : StateCommand
	{
		//=============== Protected methods ===============\\\
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			// args[0] must be a SendMailCommandParams; anything else becomes null through the
			// as-cast.
			SendMail(args[0] as SendMailCommandParams);
		}

		//=============== Private methods ===============\\\
		private void SendMail(SendMailCommandParams sendMailCommandParams)
		{
			var receiversLine = string.Empty;
			// Every receiver gets a trailing comma, so [a, b] becomes a,b, before escaping.
			for (var i = 0; i < sendMailCommandParams.ReceiverList.Count; i++)
			{
				receiversLine += sendMailCommandParams.ReceiverList[i];
				receiversLine += ",";
			}
			receiversLine = MyEscapeURL(receiversLine);

			var subject = MyEscapeURL(sendMailCommandParams.Subject);

			var bodyLine = string.Empty;
			for (var i = 0; i < sendMailCommandParams.BodyLines.Count; i++)
			{
				bodyLine += sendMailCommandParams.BodyLines[i];
				bodyLine += "\n";
			}
			bodyLine = MyEscapeURL(bodyLine);
			
			var emailUrl = string.Format("mailto:{0}?subject={1}&body={2}", receiversLine, subject, bodyLine);
			Application.OpenURL(emailUrl);
		}
		
		//=============== Special methods ===============\\\
		public static string MyEscapeURL (string url)
		{
			// EscapeURL writes spaces as plus signs, which a mailto URI does not read as spaces,
			// so they become %20; a literal plus was already escaped to %2B and is left alone.
			return WWW.EscapeURL(url).Replace("+","%20");
		}
	}
}
