using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Alsanor.Futurama
{
	/// <summary>
	/// Base of the systems that drive a move phase by phase; each phase gets one of them. Every
	/// frame it first renders: it creates the views of new items, hands queued item events,
	/// layers, colours and positions to the views, and moves items that are Moving. A view reports
	/// how long its events take, and a move with a view takes its duration; an item without a
	/// view (as headless) is done at once. When nothing is left to render, the phase's own step
	/// runs (OnRendered). Transition leaves the phase at most once per stay in it: a stay starts
	/// when another phase's system has run since this one last ran.
	/// </summary>
	public abstract class PhaseSystem : IFuturamaSystem
	{
		[Inject]
		public IEntityCache entityCache { get; set;}

		[Inject]
		public AddViewComponentSignal addViewComponent { get; set;}

		private static int _executions;
		private static int _entries;
		private int _lastExecution = -2;
		private int _lastEntry = -1;
		private bool _transitioned;
		private float _renderTime;
		private readonly Dictionary<Moving, float> _elapsed = new Dictionary<Moving, float>();

		public bool isEmpty
		{
			get { return _renderTime <= 0f && _elapsed.Count == 0; }
		}

		public void Execute()
		{
			++_executions;
			// A phase entered again (a reshuffle re-enters the refilling phase) is a new visit too.
			if(_executions != _lastExecution + 1 || _entries != _lastEntry)
			{
				_transitioned = false;
				_renderTime = 0f;
				OnEnter();
			}
			_lastExecution = _executions;
			_lastEntry = _entries;

			_renderTime -= Time.deltaTime;
			Render();

			if(isEmpty)
			{
				OnRendered();
			}
		}

		/// <summary>
		/// Called on the first frame of a stay in the phase, before rendering.
		/// </summary>
		/// <summary>
		/// Called whenever a phase is entered, so every system starts a new visit.
		/// </summary>
		public static void PhaseEntered()
		{
			++_entries;
		}

		protected virtual void OnEnter()
		{
		}

		/// <summary>
		/// The phase's own step, run on each frame on which nothing is left to render.
		/// </summary>
		protected abstract void OnRendered();

		/// <summary>
		/// Runs the action that leaves the phase, unless it already ran during this stay.
		/// </summary>
		protected void Transition(System.Action action)
		{
			if(_transitioned)
			{
				return;
			}
			_transitioned = true;
			action();
		}

		private void Render()
		{
			foreach(var item in entityCache.GetCollection(new int[] { CId.AddItemView, CId.ViewComponent }))
			{
				item.PreventComponent(CId.AddItemView);
				string id = item.HasComponent(CId.ItemType) ? item.GetComponent<ItemType>(CId.ItemType).id.ToString() : null;
				addViewComponent.Dispatch(item.GetComponent<ViewComponent>(CId.ViewComponent), id);
			}

			foreach(var item in entityCache.GetCollection(new int[] { CId.UpdateLayer }))
			{
				item.PreventComponent(CId.UpdateLayer);
				var view = GetView(item);
				if(view != null && item.HasComponent(CId.BoardItemLayer))
				{
					var layer = item.GetComponent<BoardItemLayer>(CId.BoardItemLayer);
					view.UpdateLayer(0, layer.spriteId, layer.id.ToString(), layer.cullingLayer, layer.color);
				}
			}

			foreach(var item in entityCache.GetCollection(new int[] { CId.UpdateViewColor }))
			{
				item.PreventComponent(CId.UpdateViewColor);
				if(item.HasComponent(CId.ItemColor))
				{
					var colorEvent = new ItemEvents.Event() { id = ItemEventId.UpdateColor };
					colorEvent.options["color"] = (int)item.GetComponent<ItemColor>(CId.ItemColor).id;
					item.EnsureComponent<ItemEvents>(CId.ItemEvents).events.Add(colorEvent);
				}
			}

			foreach(var item in entityCache.GetCollection(new int[] { CId.Moving }))
			{
				RenderMoving(item);
			}

			foreach(var item in entityCache.GetCollection(new int[] { CId.UpdateScreenPosition }))
			{
				item.PreventComponent(CId.UpdateScreenPosition);
				var view = GetView(item);
				if(view != null && item.HasComponent(CId.ScreenPosition))
				{
					var position = item.GetComponent<ScreenPosition>(CId.ScreenPosition);
					view.UpdatePosition(position.x, position.y);
				}
			}

			foreach(var item in entityCache.GetCollection(new int[] { CId.ItemEvents }))
			{
				var events = item.GetComponent<ItemEvents>(CId.ItemEvents);
				item.PreventComponent(CId.ItemEvents);
				var view = GetView(item);
				if(view != null && events.events.Count > 0)
				{
					_renderTime = Mathf.Max(_renderTime, view.HandleItemEvents(events.events));
				}
			}
		}

		/// <summary>
		/// Moves the item's screen position towards the target; at the end the next queued move
		/// starts. Without a view every move ends at once.
		/// </summary>
		private void RenderMoving(Entity item)
		{
			var position = item.EnsureComponent<ScreenPosition>(CId.ScreenPosition);
			var hasView = GetView(item) != null;
			var delta = Time.deltaTime;

			while(item.HasComponent(CId.Moving))
			{
				var moving = item.GetComponent<Moving>(CId.Moving);
				float elapsed;
				_elapsed.TryGetValue(moving, out elapsed);
				elapsed += delta;
				delta = 0f;

				if(hasView && elapsed < moving.duration)
				{
					var t = elapsed / moving.duration;
					position.x = Mathf.Lerp(moving.startX, moving.targetX, t);
					position.y = Mathf.Lerp(moving.startY, moving.targetY, t);
					_elapsed[moving] = elapsed;
					item.EnsureComponent(CId.UpdateScreenPosition);
					return;
				}

				_elapsed.Remove(moving);
				position.x = moving.targetX;
				position.y = moving.targetY;
				item.EnsureComponent(CId.UpdateScreenPosition);
				item.PreventComponent(CId.Moving);

				if(item.HasComponent(CId.MovingQueue))
				{
					var queue = item.GetComponent<MovingQueue>(CId.MovingQueue).queue;
					if(queue.Count > 0)
					{
						item.AddComponent(CId.Moving, queue.Dequeue());
					}
				}
			}
		}

		private static IComponentView GetView(Entity item)
		{
			if(!item.HasComponent(CId.ViewComponent))
			{
				return null;
			}
			var viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
			return viewComponent == null ? null : viewComponent.view;
		}
	}
}
