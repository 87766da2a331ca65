using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// An <c>Augmentation</c> represents the types available for providing a correction to a position solution.
	/// </summary>
	[CLSCompliant(true)]
	public sealed class Augmentation
	{
		#region enums

		/// <summary>
		/// Engine Type
		/// </summary>
		public enum EngineType
		{
			/// <summary>Undefined representation</summary>
			None = 0,
			/// <summary>There was either no engine, or the engine correction type was unknown</summary>
			Unknown = 1,
			/// <summary>The engine is performing RTX corrections</summary>
			RTX = 2,
			/// <summary>The engine is performing SBAS corrections</summary>
			SBAS = 3,
			/// <summary>The engine is performning RTK corrections</summary>
			RTK = 4
		}

		/// <summary>
		/// Frequency Type
		/// </summary>
		[Flags]
		public enum FrequencyType
		{
			/// <summary>Undefined representation</summary>
			None = 0,
			/// <summary>Correction uses L1</summary>
			L1 = 1 << 0,
			/// <summary>Correction uses L2</summary>
			L2 = 1 << 1,
			/// <summary>Frequency is not enumerated above</summary>
			Unknown = 1 << 7
		}

		/// <summary>
		/// Occupation Type
		/// </summary>
		public enum OccupationType
		{
			/// <summary>Undefined representation</summary>
			None = 0,
			/// <summary>The occupation type is unknown.</summary>
			Unknown = 1,
			/// <summary>The receiver is stationary</summary>
			Static = 2,
			/// <summary>The receiver is moving</summary>
			Kinematic = 3
		}

		/// <summary>
		/// RTX Position Type
		/// </summary>
		public enum RTXType
		{
			/// <summary>Undefined representation</summary>
			None					 = 0,
			/// <summary>Converging position using RTX</summary>
			CenterPointFastInit		 = 1,
			/// <summary>Non-converging position using RTX</summary>
			CenterPoint				 = 2,
			/// <summary>Position using xFill</summary>
			xFill					 = 3,
			/// <summary>Position using RangePoint RTX</summary>
			RangePoint				 = 4,
			/// <summary>Position using FieldPoint RTX</summary>
			FieldPoint				 = 5,
			/// <summary>Position using ViewPoint RTX</summary>
			ViewPoint				 = 6,
			/// <summary>Position using Global View Base Stations</summary>
			GVBS					 = 7
		}

		/// <summary>
		/// Solution Type
		/// </summary>
		public enum SolutionType
		{
			/// <summary>No solution. No correction is being applied.</summary>
			Uncorrected = 0,
			/// <summary>Either there is an unknown correction, or no engine, and therefore no correction, or there is no solution.</summary>
			Unknown = 1,
			/// <summary>Correction type using 2D/3D code corrections</summary>
			CodeCorrected = 2,
			/// <summary>Correction type using RTK floating point ambiguity solution</summary>
			CarrierFloat = 3,
			/// <summary>Correction type using RTK fixed point ambiguity solution</summary>
			CarrierFixed = 4
		}

		/// <summary>
		/// Source Type
		/// </summary>
		public enum SourceType
		{
			/// <summary>The source is either unknown, or there is no correction.</summary>
			None = 0,
			/// <summary>Unknown correction type</summary>
			Unknown = 1,
			/// <summary>Correction via SBAS satellite</summary>
			SBAS = 2,
			/// <summary>Correction via cellular modem or other IP - type of internet correction</summary>
			Internet = 3
		}
		#endregion
		#region  PublicProperties

		/// <summary>
		/// Gets the corrected solution available.
		/// </summary>
		public SolutionType Solution { get; set; }

		/// <summary>
		/// Gets the augmentation type.
		/// </summary>
		public EngineType Engine { get; set; }

		/// <summary>
		/// Gets the augmentation source type.
		/// </summary>
		public SourceType Source { get; set; }

		/// <summary>
		/// Gets the augmentation occupation type.
		/// </summary>
		public OccupationType Occupation { get; set; }

		/// <summary>
		/// Gets the augmentation frequency type.
		/// </summary>
		public FrequencyType Frequency { get; set; }

		/// <summary>
		/// Gets the augmentation RTX position type.
		/// </summary>
		public RTXType RTXPositionType { get; set; }

		#endregion

		/// <summary>
		/// Copy constructor. It reads every field of other, so passing null throws
		/// NullReferenceException rather than ArgumentNullException.
		/// </summary>
		public Augmentation(Augmentation other)
		{
			// All six fields are value-type enums, so this copy shares nothing with the source.
			Solution = other.Solution;
			Engine = other.Engine;
			Source = other.Source;
			Occupation = other.Occupation;
			Frequency = other.Frequency;
			RTXPositionType = other.RTXPositionType;
		}

		#region Constructors
		/// <summary>
		/// Stores each value as given. Several types hold both None and Unknown, and the two are
		/// kept distinct here.
		/// </summary>
		internal Augmentation(SolutionType solution, EngineType engine, SourceType source, OccupationType occupation, FrequencyType frequency, RTXType rtxPositionType)
		{
			Solution = solution;
			Engine = engine;
			Source = source;
			Occupation = occupation;
			// Frequency is a flags value, so it can combine bits, for example L1 | L2 = 3; Unknown
			// uses a separate high bit, 128.
			Frequency = frequency;
			RTXPositionType = rtxPositionType;
		}
		#endregion
	}
}
