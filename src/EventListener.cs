using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ExControls
{
	/// <summary>
	/// Classe responsavel por escutar os eventos do componente Garlavel.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class EventListener
	{
		#region Declarações
		private List<EventDef> fEvents;

		/// <summary>
		/// Objeto que contém as informações dos eventos.
		/// </summary>
		public List<EventDef> Events
		{
			get
			{
				if (fEvents == null) fEvents = new List<EventDef>();
				return fEvents;
			}
		}
		#endregion

		/// <summary>
		/// Evento disparado quando algum evento do objeto for verificado.
		/// </summary>
		public event Action<EventDef> ObjectEvent;

		/// <summary>
		/// Cria uma classe que escuta os eventos do componente.
		/// </summary>
		/// <param name="sender">Objeto que deve ser escutado.</param>
		public EventListener(Object sender)
		{
			// Every matching event gets its own EventDef, and all of them report through
			// ObjectEvent, so one handler receives every captured event.
			EventInfo[] events = sender.GetType().GetEvents();
			// Only events declared in a type whose namespace starts with GARLAVEL, in any letter
			// case, are captured.
			events = events.Where(item => item.DeclaringType.Namespace.ToUpper().StartsWith("GARLAVEL")).ToArray();
			foreach (EventInfo evento in events)
			{
				// The parameter names of the delegate's Invoke, in order, name the EventDef
				// values, so Parameters[i] receives argument i.
				var actionArgs = evento.EventHandlerType.GetMethod("Invoke").GetParameters();
				var expEventDef = new EventDef(evento.Name, Array.ConvertAll(actionArgs, f => f.Name));
				expEventDef.EventObject += def_ObjectEvent;
				Events.Add(expEventDef);

				//Pega o metodo que deve ser chamado pelo evento.
				var Listener = expEventDef.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Where(item => item.Name.StartsWith("Listen") && item.GetParameters().Length == actionArgs.Length)
					.FirstOrDefault();
				//Cria o tipo de parametros a partir do evento
				if (Listener.IsGenericMethod)
				{
					// The Listen overload is chosen by argument count, from zero to four. The
					// generic one is closed over the event's parameter types so CreateDelegate can
					// bind it to the exact handler signature. The private overloads are found
					// because NonPublic is included.
					Listener = Listener.MakeGenericMethod(Array.ConvertAll<ParameterInfo, Type>(actionArgs, f => f.ParameterType));
				}
				//Cria o delegate do evento
				evento.AddEventHandler(sender, Delegate.CreateDelegate(evento.EventHandlerType, expEventDef, Listener));
			}
		}

		/// <summary>
		/// Relays each EventDef's EventObject to subscribers of ObjectEvent.
		/// </summary>
		void def_ObjectEvent(EventDef obj)
		{
			if (ObjectEvent != null)
			{
				ObjectEvent(obj);
			}
		}
	}

	/// <summary>
	/// Evento capturado do objeto.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class EventDef
	{
		#region Declarações
		private string fName;
		private List<EventValue> fParameters;
		#endregion

		/// <summary>
		/// Evento disparado quando algum evento do objeto for verificado.
		/// </summary>
		public event Action<EventDef> EventObject;

		/// <summary>
		/// Cria o objeto e seleciona os parameteros do evento.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="args"></param>
		public EventDef(string name, string[] args)
		{
			fName = name;
			// Values are created in the order of the handler's parameters. The Listen overloads
			// depend on this order when they set values by index.
			Parameters.AddRange(args.Select(item => new EventValue(item)));
		}
		/// <summary>
		/// Nome do evento.
		/// </summary>
		public string Name
		{
			get
			{
				return fName;
			}
		}
		/// <summary>
		/// Parameteros do evento.
		/// </summary>
		public List<EventValue> Parameters
		{
			get
			{
				if (fParameters == null) fParameters = new List<EventValue>();
				return fParameters;
			}
		}
		/// <summary>
		/// Método que escuta quando o evento for desparado.
		/// </summary>
		private void Listen()
		{
			// Every Listen clears all values first, so nothing from an earlier firing remains. The
			// same EventDef is reused on each firing, so a handler must copy the values it needs
			// before the event fires again.
			ClearParameters();
			if (EventObject != null)
			{
				EventObject(this);
			}
		}
		/// <summary>
		/// Método que escuta quando o evento for desparado, setando o primeiro parametro.
		/// </summary>
		/// <typeparam name="A1">Tipo do parametro.</typeparam>
		/// <param name="arg1">Parametro no indice[0] do evento</param>
		private void Listen<A1>(A1 arg1)
		{
			ClearParameters();
			Parameters[0].SetValue(arg1);
			if (EventObject != null)
			{
				EventObject(this);
			}
		}

		/// <summary>
		/// Método que escuta quando o evento for desparado, selecionando os dois primeiros parametros.
		/// </summary>
		/// <typeparam name="A1"></typeparam>
		/// <typeparam name="A2"></typeparam>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		private void Listen<A1, A2>(A1 arg1, A2 arg2)
		{
			ClearParameters();
			Parameters[0].SetValue(arg1);
			Parameters[1].SetValue(arg2);
			if (EventObject != null)
			{
				EventObject(this);
			}
		}
		/// <summary>
		/// Método que escuta quando o evento for desparado, selecionando os três primeiros parametros.
		/// </summary>
		/// <typeparam name="A1"></typeparam>
		/// <typeparam name="A2"></typeparam>
		/// <typeparam name="A3"></typeparam>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		/// <param name="arg3"></param>
		private void Listen<A1, A2, A3>(A1 arg1, A2 arg2, A3 arg3)
		{
			ClearParameters();
			Parameters[0].SetValue(arg1);
			Parameters[1].SetValue(arg2);
			Parameters[2].SetValue(arg3);
			if (EventObject != null)
			{
				EventObject(this);
			}
		}
		/// <summary>
		///  Método que escuta quando o evento for desparado, selecionando os quatro primeiros parametros.
		/// </summary>
		/// <typeparam name="A1"></typeparam>
		/// <typeparam name="A2"></typeparam>
		/// <typeparam name="A3"></typeparam>
		/// <typeparam name="A4"></typeparam>
		/// <param name="arg1"></param>
		/// <param name="arg2"></param>
		/// <param name="arg3"></param>
		/// <param name="arg4"></param>
		private void Listen<A1, A2, A3, A4>(A1 arg1, A2 arg2, A3 arg3, A4 arg4)
		{
			ClearParameters();
			Parameters[0].SetValue(arg1);
			Parameters[1].SetValue(arg2);
			Parameters[2].SetValue(arg3);
			Parameters[3].SetValue(arg4);
			if (EventObject != null)
			{
				EventObject(this);
			}
		}
		/// <summary>
		/// Limpa as variaveis do Parameteros do evento.
		/// </summary>
		private void ClearParameters()
		{
			foreach (var parameter in Parameters)
			{
				parameter.SetValue(null);
			}
		}
	}
	/// <summary>
	/// Guarda o nome e o valor do parametro de um evento.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class EventValue
	{
		private string fName;
		private object fValue;

		public EventValue(string name)
		{
			fName = name;
		}

		public String Name
		{
			get
			{
				return fName;
			}
		}

		public Object Value
		{
			get
			{
				return fValue;
			}
		}

		/// <summary>
		/// Internal, so only this assembly writes values; code outside it can only read them.
		/// </summary>
		internal void SetValue(object value)
		{
			fValue = value;
		}
	}
}
