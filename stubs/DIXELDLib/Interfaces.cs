// Stand-in for the interop assembly made from the Dixeld ActiveX control's type library, which
// can't be had: the two interfaces with just the members AxDixeld calls.
namespace DIXELDLib
{
	/// <summary>
	/// The Dixeld control's dispatch interface.
	/// </summary>
	public interface _DDixeld
	{
		int Display { get; set; }
		int OpenDriver(int options, string workDir);
		int CloseDriver();
		int GetDriverVersion();
		int StoreImage(string szImageStore);
		int GetImageSize();
		int GetPixelSize();
		int GetPixelDepth();
		int StoreImage16(string szImageStore);
		int GetPixelDepth16();
		int DiscardImage();
		int SetOptions(int options);
		int ResetOptions(int options);
		void DixelDialog();
		int RestrictHostName(string hostName);
		void GetDixelStatus();
		void SetDixelStatus(int lStatus);
		int Dormant(bool bOn);
		string SetParameter(string szParameter);
		int StoreImage2(string szImageStore, string szFileFormat);
	}

	/// <summary>
	/// The events the Dixeld control sends to its connection point's sink.
	/// </summary>
	public interface _DDixeldEvents
	{
		void ImageExist(string hostName);
		void DixleStatus(int lStatus);
	}
}
