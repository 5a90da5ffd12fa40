/*
 * Float version of IRDFT, redeclaring each member with SignalF, ZignalF, float arrays and ZF.
 */
using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Filters.Interface
{
	public interface IRDFTF : IRDFT<float, ZF>
	{
		new SignalF Run(SignalF s);
		new float[] Run(float[] a);

		new ZignalF Forward(SignalF s);
		new ZF[] Forward(float[] a);

		SignalF Inverse(ZignalF s);
		float[] Inverse(ZF[] a);
	}
}
