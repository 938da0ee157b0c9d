using UnityEngine;

/// <summary>
/// Follows one bundle load; asked whether it is done, it calls back once when it is.
/// </summary>
public class BundleRequest
{
    public Data_Bundle data;
    public AssetBundleCreateRequest request;
    private System.Action<Data_Bundle, AssetBundle> mCallBack;

    public BundleRequest(Data_Bundle data, AssetBundleCreateRequest request, System.Action<Data_Bundle, AssetBundle> call_back)
    {
        this.data = data;
        this.request = request;
        mCallBack = call_back;
    }

    public bool isDone
    {
        get
        {
            if (mCallBack != null && request.isDone)
            {
                System.Action<Data_Bundle, AssetBundle> call_back = mCallBack;
                mCallBack = null;
                call_back(data, request.assetBundle);
            }
            return mCallBack == null;
        }
    }
}
