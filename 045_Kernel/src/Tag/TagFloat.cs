/*
 * Defines the float numeric tag: it reports Float as its enum and string type, treats "Integer" as
 * compatible, and clones by copying public properties onto the base clone before initialising that
 * clone.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using GrpcProto;
using ProtoBuf;
using System.Reflection;

namespace Kernel.Tag
{
	/// <summary>
	/// Note: The strings in Type and StringType must remain identical
	/// </summary>
	[DataContract(Name = "TagFloat", Namespace = "Kernel.Tag")]
	public class TagFloat : TagNumeric
	{
		public override EnumTagType Type
		{
			get
			{
				return EnumTagType.Float;
			}
		}
		public override string StringType
		{
			get
			{
				return "Float";
			}
		}

		protected override bool IsTypeCompatible(string s)
		{
			// Case-insensitive, so "integer" also matches; any other string falls through to the
			// base rule.
			if(string.Compare(s, "Integer", true) == 0)
				return true;

			return base.IsTypeCompatible(s);
		}

		public TagFloat(bool bInit)
			: base(bInit)
		{
		}

		public TagFloat()
			: base(false)
		{
		}

		public override object Clone()
		{
			TagFloat cln = base.Clone() as TagFloat;

			var properties = cln.GetType().GetProperties();
			for(int i = 0; i < properties.Length; i++)
			{
				var md = properties[i];
				// Only properties with both a getter and a setter are copied, so get-only ones
				// such as Type and StringType are skipped.
				if(!md.CanRead)
					continue;
				if(!md.CanWrite)
					continue;
				md.SetValue(cln, md.GetValue(this, null), null);
			}

			initClone(cln);
			cln.Init(true);
			cln.InitLocal();

			return cln;
		}
	}
}
