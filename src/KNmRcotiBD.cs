/*
 * Exposes a COM-visible class that forwards each COM client call to a WCF channel typed by
 * IAppServerContract and hands the result back in COM-friendly form. Set_Appserver must run first
 * to build the channel from a host and port. ProgramLogin then logs in and saves its input so that
 * InicializaServer can later rebuild the channel and repeat that same login. Most AS_ methods, and
 * EjecutarSQL, answer a CommunicationException by reconnecting through InicializaServer and
 * calling the service once more; AS_GetRecords also does this after a timeout. Other failures are
 * rethrown as COMException, often carrying the fixed Message text in place of the exception's own
 * text. DBNull or single-value arguments are turned into object arrays before the call, because
 * the contract takes object[].
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
using KNmRcotiBD.ServiceReference;

namespace KNmRcotiBD
	{
	/// <summary>
	/// COM interface for the class below. The Guid fixes its identity for COM clients, and as a
	/// dual interface the order of its members fixes their vtable slots, so reordering, inserting
	/// or removing members breaks clients that were compiled against it.
	/// </summary>
	[ComVisible(true), Guid("ECD90247-485A-4B23-B3BF-15466F2FF67E")]
	public interface IKNmRcoti
        {
        void Set_Appserver(string host, string port);
        System.Int32 ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);         	
        System.Int32 Generic(System.Object pDataIN, out System.Object pDataOUT);        
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(System.String pStCodProg);
        void BuscarPathProgramaArreglo(System.Object pArrPrograma, System.String pStParams, System.String pStTipUsua, System.String pStCodUsua, out System.Object pDataOUT);          
        System.Int32 GenerarRMT(System.Object pDataIN);
        void AsignaEmpresa(System.Object pDataIN);
        System.Int32 EjecutarSQL(System.Object pDataIN, out System.Object pDataOUT, out System.String pStError);
        }

	/// <summary>
	/// AutoDual makes COM generate a class interface from every public member, including the
	/// Midas.IAppServer methods, and the ProgId is the name late-bound clients use to create it.
	/// Each instance owns one channel, kept in com.
	/// </summary>
	[ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual), Guid("395B9F73-ED4B-479E-87D9-C9BA85C2FA34"), ProgId("KNmRcotiBD.KNmRcoti")]
    public class KNmRcoti : IKNmRcoti, Midas.IAppServer , IDisposable
	    {
        /// <summary>
        /// Null until Set_Appserver runs, so every member that calls the service needs
        /// Set_Appserver first. It is replaced with a new channel on each reconnect.
        /// </summary>
        private IAppServerContract com;
        /// <summary>
        /// Input of the most recent ProgramLogin, kept so InicializaServer can send the same login
        /// again after a reconnect.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receive the outputs of the repeated login in InicializaServer; g_Txterror becomes the
        /// COMException text when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Endpoint last given to Set_Appserver; InicializaServer reuses these two values to
        /// rebuild the channel.
        /// </summary>
        private string g_host;
        private string g_port;
            #region AppServer
            /// <summary>
            /// Fixed text used in place of the exception's own text for timeouts, and for some
            /// communication errors. Some methods join it straight onto the exception type name,
            /// while others put two spaces in between.
            /// </summary>
            String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
             /// <summary>
             /// A null result from the service is returned as DBNull.Value, which COM interop
             /// passes as a null Variant rather than an empty one. ErrorCount and OwnerData come
             /// straight from the service call.
             /// </summary>
             public Object AS_ApplyUpdates(System.String ProviderName, System.Object Delta, System.Int32 MaxErrors, out System.Int32 ErrorCount, ref System.Object OwnerData)
             {
                 object Result;
                 try
                 {
                     Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                     return ((Result != null) ? Result : DBNull.Value);
                 }
                 catch (FaultException e)
                 {
                     // For a service fault, only the fault's message is passed on, without the
                     // exception type name.
                     throw new COMException(e.Message);
                 }
                 catch (CommunicationException CommunicationErr)
                 {
                     // Reconnects and logs in again, then repeats the call once. If that login
                     // fails, InicializaServer throws a COMException. An exception from the
                     // repeated call is not caught here.
                     InicializaServer();
                     Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                     return ((Result != null) ? Result : DBNull.Value);
                 }
                 catch (TimeoutException Ex)
                 {
                     // A timeout is not retried: the server may already have applied the delta.
                     throw new COMException(Ex.GetType().FullName + Message);
                 }
                 catch (Exception e)
                 {                                                                                                                  
                     throw new COMException(e.GetType().FullName + e.Message);
                 }
             }

             /// <summary>
             /// Normalizes arguments before calling the service. A null CommandText becomes "".
             /// Params is wrapped into the object[] the contract needs: DBNull becomes [""], an
             /// existing array such as {1, 2} is passed as it is, and a single value 5 becomes [5].
             /// </summary>
             public Object AS_GetRecords(System.String ProviderName, System.Int32 Count, out System.Int32 RecsOut, System.Int32 Options, System.String CommandText, ref System.Object Params, ref System.Object OwnerData)
             {
                 if (CommandText == null) {CommandText = ""; }
                 // Because DBNull is replaced here, the DBNull test in the next condition always
                 // passes, and the choice rests on whether Params is an array.
                 if (Params is System.DBNull) { Params = "";}
                 object[] Params2;                 
                 if (!(Params is System.DBNull) && Params is object[])
                     {
                     Params2 = (object[])Params;
                     }
                     else
                     {                   
                     Params2 = new object[1];
                     Params2[0] = Params;
                     }
                 object Result;
                 try
                     {
                     Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                     // Params is set to "" before returning, so the caller never sees changes the
                     // service made to Params2 through ref.
                     Params = "";
                     return Result;
                     }
                 catch (FaultException e)
                     {
                     throw new COMException(e.Message);
                     }
                 catch (CommunicationException CommunicationErr)
                     {
                     InicializaServer();
                     Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                     Params = "";
                     return Result;
                     }
                 catch (TimeoutException Ex)
                     {
                     // Unlike the other AS_ methods, a timeout here also leads to a reconnect and
                     // one more call.
                     InicializaServer();
                     Result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                     Params = "";
                     return Result;
                     }
                 catch (Exception e)
                     {
                     throw new COMException(e.GetType().FullName + e.Message);
                     }
                 }

        /// <summary>
        /// A DBNull Data is sent as [""]. Any other value is cast to object[] before the try, so a
        /// non-array value fails with InvalidCastException instead of a COMException.
        /// </summary>
        public Object AS_DataRequest(System.String ProviderName, System.Object Data)
         {
           object[] Data2;
                 if (( Data is System.DBNull == false))
                 {
                     
                     Data2 = (object[])Data;
                 }else
                 {
                     Data2 = new object[1];
                     Data2[0] = "";
                 }
                 try
                 {
                     return com.AS_DataRequest(ProviderName, Data2);
                 }
                 catch (FaultException e)
                 {
                     throw new COMException(e.Message);
                 }
                 catch (CommunicationException CommunicationErr)
                 {
                     InicializaServer();
                     return com.AS_DataRequest(ProviderName, Data2);
                 }
                 catch (TimeoutException Ex)
                 {
                     throw new COMException(Ex.GetType().FullName + Message);
                 }
                 catch (Exception e)
                 {

                     throw new COMException(e.GetType().FullName + e.Message);
                 }
         }

       /// <summary>
       /// Passes the call through, with a single reconnect-and-retry after a communication error.
       /// </summary>
       public Object AS_GetProviderNames()
        {
             try
             {
                 return com.AS_GetProviderNames();
             }
             catch (FaultException e)
             {
                 throw new COMException(e.Message);
             }
             catch (CommunicationException CommunicationErr)
             {
                 InicializaServer();
                 return com.AS_GetProviderNames();
             }
             catch (TimeoutException Ex)
             {
                 throw new COMException(Ex.GetType().FullName + Message);
             }
             catch (Exception e)
             {

                 throw new COMException(e.GetType().FullName + e.Message);
             }
         }

         /// <summary>
         /// Passes the call through, with a single reconnect-and-retry after a communication error.
         /// OwnerData travels by ref in both directions.
         /// </summary>
         public Object AS_GetParams(System.String ProviderName, ref System.Object OwnerData)
         {    
             try
             {
                 return com.AS_GetParams(ProviderName, ref OwnerData);
             }
             catch (FaultException e)
             {
                 throw new COMException(e.Message);
             }
             catch (CommunicationException CommunicationErr)
             {
                 InicializaServer();
                 return com.AS_GetParams(ProviderName, ref OwnerData);
             }
             catch (TimeoutException Ex)
             {
                 throw new COMException(Ex.GetType().FullName + Message);
             }
             catch (Exception e)
             {

                 throw new COMException(e.GetType().FullName + e.Message);
             }
         }

         /// <summary>
         /// Passes the call through, with a single reconnect-and-retry after a communication error.
         /// Row and RequestType are sent unchanged.
         /// </summary>
         public Object AS_RowRequest(System.String ProviderName, System.Object Row, System.Int32 RequestType, ref System.Object OwnerData)
         {

             try
             {
                 return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
             }
             catch (FaultException e)
             {
                 throw new COMException(e.Message);
             }
             catch (CommunicationException CommunicationErr)
             {
                 InicializaServer();
                 return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
             }
             catch (TimeoutException Ex)
             {
                 throw new COMException(Ex.GetType().FullName + Message);
             }
             catch (Exception e)
             {

                 throw new COMException(e.GetType().FullName + e.Message);
             }
         }
         
         /// <summary>
         /// Unlike the other AS_ methods, AS_Execute does not reconnect. A communication error is
         /// rethrown with its own message.
         /// </summary>
         public void AS_Execute(String ProviderName, String CommandText, ref Object Params, ref Object OwnerData)
         {
             try
             {
                 com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
             }
             catch (FaultException e)
             {
                 throw new COMException(e.Message);
             }
             catch (CommunicationException CommunicationErr)
             {
                 throw new COMException(CommunicationErr.Message);
             }
             catch (TimeoutException Ex)
             {
                 throw new COMException(Ex.GetType().FullName + Message);
             }
             catch (Exception e)
             {

                 throw new COMException(e.GetType().FullName + e.Message);
             }
     
         }

        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;
            // The constructor arguments are kept in fields so InicializaServer can rebuild the
            // same channel later. Every other member dereferences com, so this must be called
            // before any other method. A channel already open is aborted before it is replaced.
            if (com != null)
            {
                ((IClientChannel)com).Abort();
            }
            com = new ServiceWrapper<IAppServerContract>(host, port).Channel;
        }

        /// <summary>
        /// Called from catch blocks after a CommunicationException, or after a timeout in
        /// AS_GetRecords. The caller repeats its request only if this method returns normally.
        /// </summary>
        private void InicializaServer()
         {
             // Set_Appserver aborts the old channel and builds a new one from the saved endpoint
             // values.
             Set_Appserver(g_host, g_port);
             // A return value of 1 counts as a failed login. This includes the 1 that ProgramLogin
             // itself returns when a communication error or timeout occurs. The login's error text
             // becomes the COMException message.
             if(this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
             {
                throw new COMException(g_Txterror);
             }
             
         }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
                       
        }

        /// <summary>
        /// A faulted WCF channel is aborted because Close on a faulted channel throws; any other
        /// state gets an orderly Close. com is not cleared afterwards.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }

            #endregion

        

        /// <summary>
        /// The input is saved before the call, so a later reconnect repeats this login even if this
        /// attempt fails. p_data_in must be an object array; any other value fails the cast and
        /// reaches the last catch.
        /// </summary>
        public Int32 ProgramLogin(object p_data_in,out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] Datos_In = (object[])p_data_in;

                object[] Datos_Out;                
                // The service's return code is passed on unchanged, and InicializaServer treats 1
                // as failure.
                Int32 result=com.ProgramLogin(Datos_In,out Datos_Out, out p_txtError);
                p_data_out = Datos_Out;
                return result;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException CommunicationErr)
            {  
                // Communication failures and timeouts during login are not thrown. They return 1,
                // a failed login, with the message in p_txtError and 0 in p_data_out.
                p_data_out = 0;
                p_txtError = CommunicationErr.Message;
                return 1; 
                
            }
            catch (TimeoutException Ex)
            {
                
              
                // A timeout is handled the same way as a communication error: 1 is returned,
                // p_data_out is set to 0, and the message goes to p_txtError.
                p_data_out = 0;
                p_txtError = Ex.Message;
                return 1;
            }
            catch (Exception e)
            {

                // Unlike most other methods here, this catch passes only the message, without the
                // exception type name.
                throw new COMException(e.Message);
            }
        }

        /// <summary>
        /// A DBNull input is sent as [""]; any other input must be an object array. That cast
        /// happens before the try, so a wrong type is not wrapped in a COMException.
        /// </summary>
        public Int32 Generic(System.Object pDataIN, out System.Object pDataOUT)
        {

            object[] Datos_In;
            if (pDataIN is DBNull)
            {
                Datos_In = new object[1];
                Datos_In[0] = "";                
            }
            else
            {
                Datos_In = (object[])pDataIN;
            }

          
            try
            {
                object[] Datos_Out;
                Int32 result= com.Generic(Datos_In, out Datos_Out);
                pDataOUT = Datos_Out;
                return result;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException CommunicationErr)
            {
                // Generic does not reconnect; a communication error is rethrown with the fixed
                // Message text.
                throw new COMException(CommunicationErr.GetType().FullName + Message);                
            }
            catch (TimeoutException Ex)
            {
                throw new COMException(Ex.GetType().FullName + Message);
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + e.Message);
            }

            

        }

        /// <summary>
        /// Returns the service's DateTime unchanged. Errors join the type name and text with two
        /// spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException CommunicationErr)
            {                
                throw new COMException(CommunicationErr.GetType().FullName + "  " + Message);                

            }
            catch (TimeoutException Ex)
            {                
                throw new COMException(Ex.GetType().FullName + "  " + Message);                
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }


        }

        /// <summary>
        /// Sends the program code and returns nothing. Failures are rethrown without any reconnect.
        /// </summary>
        public void ActualizarSalidas(System.String pStCodProg)
        {
            try
            {
                 com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException CommunicationErr)
            {
                throw new COMException(CommunicationErr.GetType().FullName + "  " + Message);                

            }
            catch (TimeoutException Ex)
            {
                throw new COMException(Ex.GetType().FullName + "  " + Message);                
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        
        }

        /// <summary>
        /// pArrPrograma must be an object array. Because the cast is inside the try, a wrong type
        /// becomes a COMException that names InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(System.Object pArrPrograma, System.String pStParams, System.String pStTipUsua, System.String pStCodUsua, out System.Object pDataOUT)
        {
            try
            {
                object[] Datos_In = (object[])pArrPrograma;
                object[] Datos_Out;
                com.BuscarPathProgramaArreglo(Datos_In, pStParams, pStTipUsua, pStCodUsua, out Datos_Out);
                pDataOUT = Datos_Out;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException CommunicationErr)
            {
                throw new COMException(CommunicationErr.GetType().FullName + "  " + Message);                

            }
            catch (TimeoutException Ex)
            {
                throw new COMException(Ex.GetType().FullName + "  " + Message);                
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }


        }


        /// <summary>
        /// Returns the service's integer result unchanged. The input cast is inside the try, so a
        /// non-array input is reported as a COMException.
        /// </summary>
        public Int32 GenerarRMT(System.Object pDataIN)
        {
            try
            {
                object[] Datos_In = (object[])pDataIN;
                return com.GenerarRMT(Datos_In);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException CommunicationErr)
            {
                throw new COMException(CommunicationErr.GetType().FullName + "  " + Message);                

            }
            catch (TimeoutException Ex)
            {
                throw new COMException(Ex.GetType().FullName + "  " + Message);                
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

           
        }

        /// <summary>
        /// Sends the input array to the service with no result. Failures are rethrown without any
        /// reconnect.
        /// </summary>
        public void AsignaEmpresa(System.Object pDataIN)
        {
            try
            {
                object[] Datos_In = (object[])pDataIN;
                com.AsignaEmpresa(Datos_In);
                
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException CommunicationErr)
            {
                throw new COMException(CommunicationErr.GetType().FullName + "  " + Message);

            }
            catch (TimeoutException Ex)
            {
                throw new COMException(Ex.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {

                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
                
        }

        /// <summary>
        /// Returns the service's result code, with output rows in pDataOUT and error text in
        /// pStError.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] Datos_In;
            object[] Datos_Out;
            int r;
            try
            {
                Datos_In = (object[])pDataIN;
                r = com.EjecutarSQL(Datos_In, out Datos_Out, out pStError);
                pDataOUT = Datos_Out;
                return r;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException CommunicationErr)
            {   
                // After a communication failure EjecutarSQL reconnects and retries once, as
                // AS_GetRecords does.
                InicializaServer();
                // Datos_In is assigned again because C# does not treat an assignment inside the
                // try as definite in the catch.
                Datos_In = (object[])pDataIN;
                r = com.EjecutarSQL(Datos_In, out Datos_Out, out pStError);
                pDataOUT = Datos_Out;
                return r;

            }
            catch (TimeoutException Ex)
            {
                // A timeout is not retried: the server may already have run the statement.
                throw new COMException(Ex.GetType().FullName + "  " + Message);
            }
            catch (Exception err)
            {

                throw new COMException(err.GetType().FullName + "  " + err.Message);
            }
        }

       

    }
}
