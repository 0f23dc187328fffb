<?xml version="1.0" encoding="utf-8"?>
<!-- Page layout of every report: A4 portrait, a body region and a footer region. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:attribute-set name="page">
    <xsl:attribute name="page-width">210mm</xsl:attribute>
    <xsl:attribute name="page-height">297mm</xsl:attribute>
    <xsl:attribute name="margin">12mm 15mm 8mm 15mm</xsl:attribute>
  </xsl:attribute-set>
  <xsl:attribute-set name="page-body">
    <xsl:attribute name="margin-bottom">12mm</xsl:attribute>
    <xsl:attribute name="background-repeat">no-repeat</xsl:attribute>
    <xsl:attribute name="background-position-horizontal">center</xsl:attribute>
    <xsl:attribute name="background-position-vertical">center</xsl:attribute>
  </xsl:attribute-set>
  <xsl:attribute-set name="page-footer">
    <xsl:attribute name="extent">8mm</xsl:attribute>
  </xsl:attribute-set>
</xsl:stylesheet>
