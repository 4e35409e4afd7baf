/*
 * Passes the game's requests for ads, video, sharing, saving pictures, purchases, restore,
 * redemption codes, quitting and notices to static methods of the Java class cn.pridelio.Wrapper
 * through Unity's Android JNI bridge. Every bridged method opens its own AndroidJavaClass in a
 * using block, makes one static call by method name, and disposes the handle, so no Java class
 * reference outlives a call. The boolean queries store each answer in a matching static field
 * before returning it. They still ask Java again on every call, so each field only holds the most
 * recent answer. No method here depends on another having run first.
 */
using UnityEngine;


    public class pridelio_Native
     {
    	 /// <summary>
    	 /// Each flag starts false and is overwritten only by its own query method, so reading it
    	 /// without that call gives the last answer, or false if the query has never run.
    	 /// </summary>
    	 static bool isShowMore = false;
    	 static bool isShowVideo = false;
    	 static bool isShowShare=false;
         static bool isShowDaily = false;
    	 static bool isRestore = false;
    	 static bool isShowExit=false;
         static bool isShowMianze=false;
         static bool isShowNotice = false;


    	 //显示更多游戏按钮
         public static bool IsMoregame()
         {
    		// The string must match a static method name on the Java Wrapper exactly, because the
    		// bridge looks the method up by name when the call is made.
    		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper")) {
    			isShowMore =jc.CallStatic<bool> ("canShowMoreGame");
    		}
            return isShowMore;
         }
    	//播放视频
         public static bool IIsVideo()
         {
             using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
             {
                 isShowVideo = jc.CallStatic<bool>("canShowVideo");
             }
             return isShowVideo;
         }
    	//分享
        public static bool IIsShare()
         {
             using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
             {
                 isShowShare = jc.CallStatic<bool>("canShare");
             }
             return isShowShare;
         }
        //签到
        public static bool IIsdaily()
         {
             using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
             {
                 isShowDaily = jc.CallStatic<bool>("IsShowdaily");
             }
             return isShowDaily;
         }

    	//显示更多游戏
    	public static void Moregame(){
    		// A void call: nothing comes back, so this only asks the Java side to open its
    		// more-games view.
    		using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper")) {
    			jc.CallStatic("ShowMoreGame"); 
    		}
    	}
    	//视频
    	public static void showVideo(){
            using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
            {
                jc.CallStatic("showVideo");
            }
        }
    	public static void InitTracker(){
        }
        //展示banner
        public static void ShowAD()
    	  {
    		using(AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper")){
    			// Showing and hiding the banner are separate Java calls, and no local state
    			// records whether it is visible, so repeated ShowAD calls each reach Java.
    			jc.CallStatic("ShowBannerAD");
    		}
    	  }
        //隐藏banner
        public static void HideAD()
        {
            using(AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
    		{
                jc.CallStatic("HideBannerAD");
            }
    	  }
         //分享功能
        public static void Share(int picname)
        {
            
            using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
            {
                jc.CallStatic("Share");
            }
         }
        //保存图片到本地
        public static void LocalsavePicture(int picname)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
            {
            // The int is passed as a Java int argument, so the Java IsavePicture method must
            // accept a single int.
            jc.CallStatic("IsavePicture", picname);
            }
        }
    	//显示恢复按钮
    	public static bool isShowRestore(){
    		using(AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper")){
    			isRestore = jc.CallStatic<bool>("canShowRestore");
    		}
    		return isRestore;
    	}
    	//兑换码界面
    	public static void ShowExchange(){
    		using(AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper")){
    			jc.CallStatic("ShowExchange");
    		}
    	}
    	//插屏
    	public static void ShowFullScreenAD() {
    			using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
    			{
    				jc.CallStatic("ShowFullScreenAD");
    			}
    	}
    	//购买
    	public static void  IAPBUY(int IAPID){
    			using(AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
    			{
                Debug.Log("购买哪个IAP" + IAPID);
                    // The product ID is logged and then sent unchanged. This call returns nothing,
                    // so any purchase result has to reach the game some other way.
                    jc.CallStatic("Purchase", IAPID);
    			}

        }
    	//恢复
        public static void Restore()
        {
    		using(AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper")){
    			jc.CallStatic("Restore");
    		}
        }
        //退出游戏
        public static bool isShowQuitGame()
        {
             using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
             {
                // This query follows the same pattern as the others: it asks Java, stores the
                // answer in its field, then returns it.
                isShowExit = jc.CallStatic<bool>("isShowQuitGame");
             }
             return isShowExit;
        }

		public static void QuitGame(){
			Debug.Log ("这里是退出游戏");
            using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
            {
                Debug.Log("QuitGame");
                // The Java side decides how the app exits. The two logs mark entering this method
                // and the moment just before the bridge call.
                jc.CallStatic("QuitGame");
            }
        }

        //新增免责声明
        public static bool isShowDisclaimer()
        {            
            using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
            {
            // The answer is stored in isShowMianze before being returned, in the same way as the
            // other queries.
            isShowMianze = jc.CallStatic<bool>("isShowDisclaimer");
            }

            return isShowMianze;
        }
        //新增公告
        public static bool isShowAnnouncement()
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("cn.pridelio.Wrapper"))
            {
                isShowNotice = jc.CallStatic<bool>("isShowAnnouncement");
            }
            return isShowNotice;

        }
    

}
