using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.beltelor.google_universal_analytics {
  /// <summary>
  /// A custom metric; the client sends it at the index it was given for it.
  /// </summary>
  public interface IMetric {}

  /// <summary>
  /// A custom dimension; the client sends it at the index it was given for it.
  /// </summary>
  public interface IDimension {}

  /// <summary>
  /// Google Universal Analytics Measurement Protocol client. Each hit is one POST of a form to
  /// url, sent in the background; values longer than the protocol allows throw, and null values
  /// are left out.
  /// </summary>
  public class Client {
    readonly string accountId;
    readonly string clientId;
    readonly string appName;
    readonly string appVersion;
    readonly IDictionary<IMetric, uint> metricIndexes;
    readonly IDictionary<IDimension, uint> dimensionIndexes;
    readonly string url;

    public Client(
      string accountId, string clientId, string appName, string appVersion,
      IDictionary<IMetric, uint> metricIndexes, IDictionary<IDimension, uint> dimensionIndexes, string url
    ) {
      this.accountId = accountId;
      this.clientId = clientId;
      this.appName = appName;
      this.appVersion = appVersion;
      this.metricIndexes = metricIndexes;
      this.dimensionIndexes = dimensionIndexes;
      this.url = url;
    }

    /// <summary>
    /// A random version 4 UUID, as the protocol asks of a client id.
    /// </summary>
    public static string randomClientId { get { return Guid.NewGuid().ToString(); } }

    public void SessionStart() {
      session("start");
    }

    public void SessionEnd() {
      session("end");
    }

    void session(string control) {
      var form = hit("event");
      form.add("category", "session", "ec", 150);
      form.add("action", control, "ea", 500);
      form.add("control", control, "sc");
      send(form);
    }

    public void AppView(string screen) {
      var form = hit("screenview");
      form.add("screen", screen, "cd", 2048);
      send(form);
    }

    public void Event(
      string category, string action, string label = null, int? value = null,
      IDictionary<IMetric, uint> metrics = null, IDictionary<IDimension, string> dimensions = null
    ) {
      var form = hit("event");
      form.add("category", category, "ec", 150);
      form.add("action", action, "ea", 500);
      form.add("label", label, "el", 500);
      form.add("value", value.HasValue ? value.Value.ToString() : null, "ev");
      if (metrics != null) {
        foreach (var metric in metrics) form.add("metrics", metric.Value.ToString(), "cm" + metricIndexes[metric.Key]);
      }
      if (dimensions != null) {
        foreach (var dimension in dimensions) form.add("dimensions", dimension.Value, "cd" + dimensionIndexes[dimension.Key], 150);
      }
      send(form);
    }

    /// <summary>
    /// Each item goes as its own transaction, under a new transaction id.
    /// </summary>
    public void Item(string name, int price, int quantity, string code, string category = null) {
      var form = hit("item");
      form.add("transaction", Guid.NewGuid().ToString("N"), "ti", 500);
      form.add("name", name, "in", 500);
      form.add("price", price.ToString(), "ip");
      form.add("quantity", quantity.ToString(), "iq");
      form.add("code", code, "ic", 500);
      form.add("category", category, "iv", 500);
      send(form);
    }

    WWWForm hit(string type) {
      var form = new WWWForm();
      form.add("version", "1", "v");
      form.add("accountId", accountId, "tid");
      form.add("clientId", clientId, "cid");
      form.add("appName", appName, "an", 100);
      form.add("appVersion", appVersion, "av", 100);
      form.add("type", type, "t");
      return form;
    }

    void send(WWWForm form) {
      new WWW(url, form);
    }
  }
}
