/*
 * Double version of IRDFT, redeclaring each member with SignalD, ZignalD, double arrays and ZD.
 */
using BrivaVik.Ranges;
using BrivaVik.Signals;

namespace BrivaVik.Filters.Interface
{
	public interface IRDFTD : IRDFT<double, ZD>
	{
		new SignalD Run(SignalD s);
		new double[] Run(double[] a);

		new ZignalD Forward(SignalD s);
		new ZD[] Forward(double[] a);

		SignalD Inverse(ZignalD s);
		double[] Inverse(ZD[] a);
	}
}
