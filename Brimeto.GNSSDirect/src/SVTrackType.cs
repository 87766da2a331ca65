using System;

namespace Brimeto.GNSSDirect
{
	/// <summary>
	/// Type of tracking being done for an SV.
	/// </summary>
	[CLSCompliant(true)]
	public enum SVTrackType
	{
		/// <summary>
		/// No tracking.
		/// </summary>
		None = 0x0,

		/// <summary>
		/// C/A frequency tracking.
		/// </summary>
		CA = 0x1,

		/// <summary>
		/// P frequency tracking.
		/// </summary>
		P = 0x2,

		/// <summary>
		/// L2 enhanced cross-correlation tracking.
		/// </summary>
		L2EnhancedXCorr = 0x3,

		/// <summary>
		/// L2C CM frequency tracking.
		/// </summary>
		L2CCM = 0x4,

		/// <summary>
		/// L2C CL frequency tracking.
		/// </summary>
		L2CCL = 0x5,

		/// <summary>
		/// L2C CMCL frequency tracking.
		/// </summary>
		L2CCMCL = 0x6,

		/// <summary>
		/// L5 I frequency tracking.
		/// </summary>
		L5I = 0x7,

		/// <summary>
		/// L5 Q frequency tracking.
		/// </summary>
		L5Q = 0x8,

		/// <summary>
		/// L5 IQ frequency tracking.
		/// </summary>
		L5IQ = 0x9,

		/// <summary>
		/// Y frequency tracking.
		/// </summary>
		Y = 0xA,

		/// <summary>
		/// M frequency tracking.
		/// </summary>
		M = 0xB,

		/// <summary>
		/// Galileo BPSK 10 PD frequency tracking.
		/// </summary>
		BPSK10PD = 0xC,

		/// <summary>
		/// Galileo BPSK 10 P frequency tracking.
		/// </summary>
		BPSK10P = 0xD,

		/// <summary>
		/// Galileo BPSK 10 D frequency tracking.
		/// </summary>
		BPSK10D = 0xE,

		/// <summary>
		/// Galileo AltBOC Comp PD frequency tracking.
		/// </summary>
		AltBOCCompPD = 0xF,

		/// <summary>
		/// Galileo AltBOC Comp P frequency tracking.
		/// </summary>
		AltBOCCompP = 0x10,

		/// <summary>
		/// Galileo AltBOC Comp D frequency tracking.
		/// </summary>
		AltBOCCompD = 0x11,

		/// <summary>
		/// Galileo AltBOC PD frequency tracking.
		/// </summary>
		AltBOCPD = 0x12,

		/// <summary>
		/// Galileo BOC PD frequency tracking.
		/// </summary>
		BOCPD = 0x13,

		/// <summary>
		/// Galileo BOC P frequency tracking.
		/// </summary>
		BOCP = 0x14,

		/// <summary>
		/// Galileo BOC D frequency tracking.
		/// </summary>
		BOCD = 0x15,

		/// <summary>
		/// Galileo MBOC PD frequency tracking.
		/// </summary>
		MBOCPD = 0x16,

		/// <summary>
		/// Galileo MBOC P
		/// </summary>
		MBOCP = 0x17,

		/// <summary>
		/// Galileo MBOC D frequency tracking.
		/// </summary>
		MBOCD = 0x18,

		/// <summary>
		/// BPSK 2 B1
		/// </summary>
		BPSK2B1 = 0x19,

		/// <summary>
		/// BPSK 2 B12
		/// </summary>
		BPSK2B12 = 0x1A,

		/// <summary>
		/// BPSK 2 B2
		/// </summary>
		BPSK2B2 = 0x1B,

		/// <summary>
		/// BPSK 10 B3
		/// </summary>
		BPSK10B3 = 0x1C,

		/// <summary>
		/// QZSS L1 CASBAS tracking
		/// </summary>
		QZSSL1CASBAS = 0x1D,

		/// <summary>
		/// QZSS L1 LEX tracking
		/// </summary>
		QZSSLEX = 0x1E,

		/// <summary>
		/// GLONASS G3 PD tracking
		/// </summary>
		G3PD = 0x1F,

		/// <summary>
		/// GLONASS G3 P tracking
		/// </summary>
		G3P = 0x20,

		/// <summary>
		/// GLONASS G3 D tracking
		/// </summary>
		G3D = 0x21,

		/// <summary>
		/// Galileo E6 PD tracking
		/// </summary>
		E6PD = 0x22,

		/// <summary>
		/// Galileo E6 P tracking
		/// </summary>
		E6P = 0x23,

		/// <summary>
		/// Galileo E6 D tracking
		/// </summary>
		E6D = 0x24,
	}
}
