// Stand-in for the Unity engine's scene objects, which can't be had here: objects found by name,
// scripts added to them, and Unity's SendMessage, by which the engine calls Start, OnClick and
// OnTriggerEnter on every script of an object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class Collider : Component
	{
	}

	public class MonoBehaviour : Component
	{
		// Runs the routine to its end: a WWW it yields has already had its answer.
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
			}
		}
	}

	public class GameObject : Object
	{
		static List<GameObject> scene = new List<GameObject>();
		List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public static GameObject Find(string name)
		{
			return scene.Find(o => o.name == name);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		public Component GetComponent(Type type)
		{
			return components.Find(type.IsInstanceOfType);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component component in components)
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
				{
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}
	}
}
