/*
 * Holds one connector's data: an identifier, a diagram type, the diagram items it links and an
 * operator string. Every member is a field-backed property with no checks, so callers read and
 * replace values directly.
 */
using Kernel.Helpers;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using RuleBasedSystemEditor.Objects;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Security.Cryptography;

namespace RuleBasedSystemEditor.Properties
{
	public class SvConnectorsTo
	{
		private Guid mSvConnectorsToId;

		private DiagramTypesEnum mSvConnectorsToType;

		/// <summary>
		/// The constructor starts this as an empty list, but the setter accepts any list reference,
		/// including null.
		/// </summary>
		private List<IDiagramItem> mSvConnectorsItemsConnecting;

		/// <summary>
		/// The constructor does not set this, so it stays null until assigned.
		/// </summary>
		private string mSvConnectorsNextOperator;

		#region - (AUTO) Instance


		public Guid Id
		{
			get
			{
				return mSvConnectorsToId;
			}

			set
			{
				mSvConnectorsToId = value;
			}
		}


		public DiagramTypesEnum Type
		{
			get
			{
				return mSvConnectorsToType;
			}

			set
			{
				mSvConnectorsToType = value;
			}
		}


		public List<IDiagramItem> ItemsConnecting
		{
			get
			{
				return mSvConnectorsItemsConnecting;
			}

			set
			{
				mSvConnectorsItemsConnecting = value;
			}
		}


		public string NextOperator
		{
			get
			{
				return mSvConnectorsNextOperator;
			}

			set
			{
				mSvConnectorsNextOperator = value;
			}
		}

		#endregion


		// Constructor(s)

		#region - (AUTO) Constructors


		/// <summary>
		/// create a new RuleBasedSystemEditor_SvConnectorsTo
		/// </summary> 
		public SvConnectorsTo (Guid id, DiagramTypesEnum type)
		{
			Type = type;


			Id = id;

			// A fresh list is created here, so a new instance's ItemsConnecting is empty rather
			// than null.
			ItemsConnecting = new List<IDiagramItem> ();
		}
		#endregion

	}
}
